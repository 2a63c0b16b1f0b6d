/*
 * One selectable class entry, identified by Id, that raises change notifications and has settable
 * counts of total, deleted and not-deleted items.
 */
using System.ComponentModel;

namespace MFilesExporter.ViewModels.Wizard
{
    public interface IClassListItemViewModel : INotifyPropertyChanged
    {
        bool IsSelected { get; set; }
        int Id { get; }
        int TotalItems { get; set; }
        int DeletedItems { get; set; }
        int NotDeletedItems { get; set; }
    }
}
