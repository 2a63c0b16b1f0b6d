using System.Windows.Input;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// The update button of the title: shown with the new version when one is found.
    /// </summary>
    public interface ITitleViewModel
    {
        bool IsUpdateVisible { get; }
        string NewVersion { get; }
        ICommand UpdateCommand { get; }
    }
}
