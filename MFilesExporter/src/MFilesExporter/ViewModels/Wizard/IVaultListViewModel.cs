/*
 * Vault choice: the available vault entries and the one currently selected.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    public interface IVaultListViewModel
    {
        IVaultListItemViewModel[] Items { get; set; }
        IVaultListItemViewModel SelectedItem { get; set; }
    }
}
