/*
 * Checks whether a path is valid and makes sure a directory exists.
 */
namespace MFilesExporter.Services
{
    internal interface IPathValidator
    {
        bool IsValidPath(string path);
        void EnsureDirectory(string path);
    }
}
