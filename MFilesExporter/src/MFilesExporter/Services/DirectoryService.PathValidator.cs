/*
 * Supplies the directory service's path checks: creating a directory along with any missing
 * parents, and testing whether a directory exists.
 */
using System.IO;

namespace MFilesExporter.Services
{
    internal partial class DirectoryService : IPathValidator
    {
        public void EnsureDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public bool IsValidPath(string path)
        {
            return Directory.Exists(path);
        }
    }
}
