/*
 * Holds a vault's settable name and GUID text for the wizard.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    internal class VaultListItemViewModel : IVaultListItemViewModel
    {
        public string Name { get; set; }
        public string Guid { get; set; }
    }
}
