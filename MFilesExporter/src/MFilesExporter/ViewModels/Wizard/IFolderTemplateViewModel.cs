/*
 * Folder naming: a settable base folder and custom template, a read-only export folder, and an
 * observable list of placeholders.
 */
using System.Collections.ObjectModel;

namespace MFilesExporter.ViewModels.Wizard
{
    public interface IFolderTemplateViewModel
    {
        string BaseExportFolder { get; set; }
        string ExportFolder { get; }
        string CustomFolderTemplate { get; set; }
        ObservableCollection<IPlaceHolderViewModel> PlaceHolderItems { get; }
    }
}
