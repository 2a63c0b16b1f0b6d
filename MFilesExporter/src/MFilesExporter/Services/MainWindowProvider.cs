/*
 * Returns the running WPF application's main window, or null when no Application exists.
 */
using System.Windows;

namespace MFilesExporter.Services
{
    internal class MainWindowProvider : IMainWindowProvider
    {
        public Window GetMainWindow()
        {
            return System.Windows.Application.Current?.MainWindow;
        }
    }
}
