/*
 * A vault entry exposing its name and a GUID held as a string.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    public interface IVaultListItemViewModel
    {
        string Name { get; }
        string Guid { get; }
    }
}
