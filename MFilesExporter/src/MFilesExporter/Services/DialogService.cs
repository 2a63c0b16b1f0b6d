/*
 * Opens save-file and folder-picker dialogs and returns the chosen path, or null when the user
 * cancels. The synchronous save dialog is owned by the window that the injected provider returns.
 * The async save dialog and the folder picker open with no owner. The async variant schedules its
 * work on the caller's synchronization context, so it must be called from a thread that has one,
 * such as the UI thread.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace MFilesExporter.Services
{
    internal class DialogService : IDialogService
    {
        private readonly IMainWindowProvider _mainWindowProvider;

        public DialogService(IMainWindowProvider mainWindowProvider)
        {
            _mainWindowProvider = mainWindowProvider;
        }

        /// <summary>
        /// Shows the save dialog with no owner window, queued to the calling UI thread, which a
        /// file dialog needs; null means cancelled.
        /// </summary>
        public async Task<string?> ShowSaveFileDialogAsync(string defaultFileName)
        {
            return await Task.Factory.StartNew(() =>
            {
                var saveFileDialog = new SaveFileDialog();
                // A blank or whitespace-only name leaves the file name box empty instead of
                // prefilling it.
                if (!string.IsNullOrWhiteSpace(defaultFileName)) saveFileDialog.FileName = defaultFileName;

                var result = saveFileDialog.ShowDialog();
                // ShowDialog returns a nullable bool, so both false and null count as cancelled.
                return result == true ? saveFileDialog.FileName : null;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }


        public string? ShowSaveFileDialog(string? defaultFileName)
        {
            var saveFileDialog = new SaveFileDialog();
            if (!string.IsNullOrWhiteSpace(defaultFileName)) saveFileDialog.FileName = defaultFileName;

            // Passing the main window as owner keeps the dialog modal to that window and above it.
            var result = saveFileDialog.ShowDialog(_mainWindowProvider.GetMainWindow());
            return result == true ? saveFileDialog.FileName : null;
        }

        public string? ShowFolderBrowserDialog(string? path)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            // The given path becomes the folder the picker starts on.
            folderBrowserDialog.SelectedPath = path;
            // Any result other than OK, such as Cancel, yields null.
            return folderBrowserDialog.ShowDialog() == DialogResult.OK ? folderBrowserDialog.SelectedPath : null;
        }
    }
}
