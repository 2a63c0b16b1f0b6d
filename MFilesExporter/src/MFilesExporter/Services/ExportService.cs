using System;
using System.IO;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Lays out an export's folders and files, and puts the wizard's choices into a request.
    /// </summary>
    internal class ExportService
    {
        public string CombineFilePath(string folder, string fileName, ExportFileFormat format)
        {
            return Path.Combine(folder, fileName + "." + format.ToString().ToLowerInvariant());
        }

        public string GetFileFolder(string folder)
        {
            return Path.Combine(folder, "Files");
        }

        /// <summary>
        /// A folder for one export of a vault under the user's documents, e.g.
        /// "Documents\MFilesExporter\Sample Vault 2024-05-01 101500".
        /// </summary>
        public string GetUniqueSubfolder(string vault, string timestamp)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), AppInfo.ProductName,
                FileNameFactory.ReplaceInvalidCharacters($"{vault} {timestamp}".Trim()));
        }

        public ExportRequest Create(ExportParameters vaultConnection, int[] classIds, string metadataFilePath, bool isExportFilesChecked,
            string fileFolder, bool isExportDeletedItemsEnabled, string folderTemplate, SearchType searchType, int segmentSize,
            DownloadType downloadType, ExportRange versionSettings, ObjectTypeFilter[] objectTypeFilters)
        {
            return new ExportRequest(vaultConnection, classIds, metadataFilePath, fileFolder, isExportDeletedItemsEnabled,
                folderTemplate, searchType, segmentSize, downloadType, versionSettings);
        }
    }
}
