/*
 * Contract for supplying a base folder, default template, and combined path.
 */
namespace MFilesExporter.Factories
{
    internal interface IPathProvider
    {
        string BuildPath(string baseFolder, string template);

        string GetBaseFolder();

        string GetDefaultTemplate();
    }
}
