/*
 * Exposes a settable window title and flags for wizard and export visibility.
 */
namespace MFilesExporter.ViewModels
{
    public interface IMainViewModel
    {
        bool IsWizardVisible { get; set; }
        bool IsExportVisible { get; set; }
        string Title { get; set; }
    }
}
