/*
 * Version export choice: a mode selected from the offered modes, with GetExportOptions returning
 * an ExportRange.
 */
using MFilesExporter.Models;

namespace MFilesExporter.ViewModels.Wizard
{
    public interface IVersionExportViewModel
    {
        ExportVersionMode VersionExportMode { get; set; }
        ExportVersionMode[] AllVersionExportModes {  get; }
        
        ExportRange GetExportOptions();
    }
}
