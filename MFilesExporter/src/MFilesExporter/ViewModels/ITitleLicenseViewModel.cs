/*
 * Read-only title text paired with a command for showing license details.
 */
using System.Windows.Input;

namespace MFilesExporter.ViewModels
{
    public interface ITitleLicenseViewModel
    {
        string Text { get; }
        ICommand ShowLicenseCommand { get;}
    }
}
