using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;

namespace MFilesExporter.Models
{
    /// <summary>
    /// Everything one export needs: the vault, the classes, where the metadata and the files go,
    /// and how objects, versions and files are fetched.
    /// </summary>
    public class ExportRequest
    {
        private readonly ExportParameters vaultConnection;
        private readonly int[] classIds;
        private readonly string metadataFilePath;
        private readonly string fileFolder;
        private readonly bool isExportDeletedItemsEnabled;
        private readonly string folderTemplate;
        private readonly SearchType searchType;
        private readonly DownloadType downloadType;
        private readonly ExportRange versionSettings;

        public ExportRequest(ExportParameters vaultConnection, int[] classIds, string metadataFilePath, string fileFolder,
            bool isExportDeletedItemsEnabled, string folderTemplate, SearchType searchType, int segmentSize,
            DownloadType downloadType, ExportRange versionSettings)
        {
            this.vaultConnection = vaultConnection;
            this.classIds = classIds;
            this.metadataFilePath = metadataFilePath;
            this.fileFolder = fileFolder;
            this.isExportDeletedItemsEnabled = isExportDeletedItemsEnabled;
            this.folderTemplate = folderTemplate;
            this.searchType = searchType;
            this.downloadType = downloadType;
            this.versionSettings = versionSettings;
            SegmentSize = segmentSize;
        }

        /// <summary>
        /// A request that holds only why the command-line arguments give no export.
        /// </summary>
        public ExportRequest(string error)
        {
            Error = error;
        }

        public string Error { get; }

        public int SegmentSize { get; }

        public ExportParameters GetVaultConnection()
        {
            return vaultConnection;
        }

        /// <summary>
        /// The selected class IDs; none means every class.
        /// </summary>
        public int[] GetClassIds()
        {
            return classIds;
        }

        /// <summary>
        /// Deleted objects are searched too only when they are to be exported.
        /// </summary>
        public DeletedFilterMode GetDeletedFilter()
        {
            return isExportDeletedItemsEnabled ? DeletedFilterMode.All : DeletedFilterMode.User;
        }

        public SearchType GetSearchType()
        {
            return searchType;
        }

        public string GetMetadataFilePath()
        {
            return metadataFilePath;
        }

        /// <summary>
        /// The folder the files are written under.
        /// </summary>
        public string GetOutputFolder()
        {
            return fileFolder;
        }

        public ExportRange GetVersionSettings()
        {
            return versionSettings;
        }

        /// <summary>
        /// The folder template whose placeholders the object's properties fill in.
        /// </summary>
        public string GetFolderTemplate()
        {
            return folderTemplate;
        }

        public DownloadType GetDownloadType()
        {
            return downloadType;
        }
    }
}
