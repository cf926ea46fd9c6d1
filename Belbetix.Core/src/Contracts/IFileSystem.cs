/*
 * Abstracts the file and directory operations the core needs, so Factory can supply an
 * implementation.
 */
using System.IO;

namespace Belbetix.Core.Contracts
{
	public interface IFileSystem
	{
		bool DirectoryExists(string pathName);
		bool CreateDirectory(string pathName);
		bool FileExists(string fileName);
		Stream FileOpenRead(string fileName);
		Stream CreateFile(string fileName);

	}
}
