/*
 * Holds one row of the export report. Public properties carry the object's class, title, ID,
 * version, file ID, exported path and outcome. Display name, object version and file size are kept
 * in private fields behind get and set method pairs.
 */
namespace MFilesExporter.Models
{
    /// <summary>
    /// The result of exporting one file, or one file-less version, of an object.
    /// </summary>
    public class ExportFileRecord : ExportRecord
    {
        private string displayName;
        /// <summary>
        /// Stored apart from the Version property, and each is set on its own.
        /// </summary>
        private int objectVersion;
        private long fileSize;

        public string Class { get; set; }
        public string Title { get; set; }
        public int ObjectId { get; set; }
        public string ExportedFile { get; set; }
        public int Version { get; set; }
        public int FileId { get; set; }
        public ExportItemResult Result { get; set; }
        public string ResultText { get; set; }

        public string GetDisplayName()
        {
            return displayName;
        }

        public void SetDisplayName(string value)
        {
            displayName = value;
        }

        public int GetObjectVersion()
        {
            return objectVersion;
        }

        public void SetObjectVersion(int value)
        {
            objectVersion = value;
        }

        public long GetFileSize()
        {
            return fileSize;
        }

        public void SetFileSize(long value)
        {
            fileSize = value;
        }
    }
}
