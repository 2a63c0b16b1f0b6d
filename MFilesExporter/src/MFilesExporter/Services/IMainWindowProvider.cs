using System.Windows;

namespace MFilesExporter.Services
{
    /// <summary>
    /// The window dialogs are shown over.
    /// </summary>
    internal interface IMainWindowProvider
    {
        Window GetMainWindow();
    }

    internal interface IDialogService
    {
        string ShowFolderBrowserDialog(string path);
    }
}
