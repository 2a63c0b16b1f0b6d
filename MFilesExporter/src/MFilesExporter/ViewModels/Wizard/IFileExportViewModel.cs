/*
 * File export paths: a settable vault and folder, plus a read-only metadata file path, a flag for
 * exporting files and a file folder.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    public interface IFileExportViewModel
    {
        string Vault { get; set; }
        string Folder { get; set; }
        string MetadataFilePath { get; }
        bool IsExportFilesChecked { get; }
        string FileFolder { get; }
    }
}
