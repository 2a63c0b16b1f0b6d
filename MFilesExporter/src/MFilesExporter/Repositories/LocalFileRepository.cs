/*
 * Reads and writes the whole text of application.log, kept in a folder named after the product
 * under the user's local application data. Both operations do the file work on the thread pool.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace MFilesExporter.Repositories
{
    internal class LocalFileRepository : IFileRepository
    {
        private readonly string _fileName;

        private string DirectoryFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                MFilesExporter.Properties.Resources.ProductName);
        }

        private string LogPath()
        {
            return Path.Combine(DirectoryFolder(), _fileName);
        }

        /// <summary>
        /// A missing file or folder faults the returned task with the exception that
        /// File.ReadAllText throws.
        /// </summary>
        private Task<string> ReadTextBy(string appFile)
        {
            return Task.Run(() => File.ReadAllText(appFile));
        }

        public Task<string> ReadContentAsync()
        {
            return ReadTextBy(LogPath());
        }

        public Task WriteContentAsync(string content)
        {
            return Task.Run(() =>
                            {
                                string path = LogPath();
                                string directoryName = Path.GetDirectoryName(path);

                                // The folder is created on the first write because
                                // File.WriteAllText does not create directories. The write then
                                // replaces any previous content.
                                if (!Directory.Exists(directoryName))
                                {
                                     Directory.CreateDirectory(directoryName);
                                }

                                File.WriteAllText(path, content);
                            });
        }

        public LocalFileRepository()
        {
            _fileName = "application.log";
        }
    }
}
