/*
 * Exclude creates a directory at the given path, and IsIncluded reports whether a directory of
 * that name exists.
 */
using System.IO;

namespace MFilesExporter.Services
{
    internal partial class DirectoryService : IExclusionFilter
    {
        public void Exclude(string directory)
        {
            Directory.CreateDirectory(directory);
        }
        public bool IsIncluded(string name)
        {
            return Directory.Exists(name);
        }
    }
}
