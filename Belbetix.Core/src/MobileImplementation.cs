/*
 * Registers the file-system, HTTP and logging implementations with Factory and provides the file
 * system as thin wrappers over System.IO.
 */
using System.IO;

namespace Belbetix.Core
{
	public static class MobileImplementation
	{
		static bool _initialized;

		public static void Initialize()
		{
			// Later calls return at once; types registered with Factory before the first call keep
			// their earlier registration.
			if (_initialized == true)
				return;

			Factory.Register<Contracts.IFileSystem>(() => new FileSystem());
			Factory.Register<Contracts.IHttpRequest>(() => new HttpRequest());
			Factory.Register<Contracts.ILogger>(() => new Logger());

			_initialized = true;
		}
	}

	public class FileSystem : Contracts.IFileSystem
	{
		#region IFileSystem Members

		public bool DirectoryExists(string pathName)
		{
			return Directory.Exists(pathName);
		}

		public bool CreateDirectory(string pathName)
		{
			Directory.CreateDirectory(pathName);
			// Reports whether the directory exists afterwards; an existing directory is not an
			// error.
			return DirectoryExists(pathName);
		}

		public bool FileExists(string fileName)
		{
			return File.Exists(fileName);
		}

		public Stream FileOpenRead(string fileName)
		{
			return File.OpenRead(fileName);
		}

		public Stream CreateFile(string fileName)
		{
			return File.Create(fileName);
		}

		#endregion
	}
}
