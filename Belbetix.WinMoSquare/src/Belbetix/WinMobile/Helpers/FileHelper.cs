/*
 * Reads a whole file into a string and writes a string to a file; the writer's false argument
 * overwrites the file instead of appending.
 */
namespace Belbetix.WinMobile.Helpers
{
    using System.IO;

    public class FileHelper
    {
        public static string ReadAllText(string path)
        {
            using (var sr = new StreamReader(path))
            {
                return sr.ReadToEnd();
            }
        }

        public static void WriteAllText(string path, string contents)
        {
            using (var sr = new StreamWriter(path, false))
            {
                sr.Write(contents);
            }
        }
    }
}
