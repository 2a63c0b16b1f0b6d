/*
 * A placeholder entry exposing its name and the group it belongs to.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    public interface IPlaceHolderViewModel
    {
        string Group { get; }
        string Name { get; }
    }
}
