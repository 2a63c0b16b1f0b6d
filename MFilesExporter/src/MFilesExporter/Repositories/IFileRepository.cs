using System.Threading.Tasks;

namespace MFilesExporter.Repositories
{
    /// <summary>
    /// Reads and replaces the content of one stored file.
    /// </summary>
    internal interface IFileRepository
    {
        Task<string> ReadContentAsync();
        Task WriteContentAsync(string content);
    }
}
