/*
 * Class selection settings: the list of items, whether deleted items are exported, a search type
 * chosen from the offered set, and a segment size.
 */
using MFilesApi.Services;

namespace MFilesExporter.ViewModels.Wizard
{
    public interface IClassListViewModel
    {
        IClassListItemViewModel[] Items { get; set; }
        bool IsExportDeletedItemsEnabled { get; set; }
        SearchType SelectedSearchType { get; set; }
        SearchType[] SearchTypes { get; }
        int SegmentSize { get; set; }
    }
}
