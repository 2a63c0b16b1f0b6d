using ExportEntryModel = MFilesExporter.Models.ExportFileRecord;
using ExportEventModel = MFilesExporter.Models.ExportRecord;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Input;
using MFilesExporter.Models;
using MFilesExporter.Services;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// The view model for the export view.
    /// </summary>
    internal class ExportViewModel
        : ViewModelBase
        , IExportViewModel
    {
        /// <summary>
        /// Backing field for <see cref="Items"/>.
        /// </summary>
        private readonly ObservableCollection<IExportItemViewModel> items;

        /// <summary>
        /// Timer to handle the duration update.
        /// </summary>
        private readonly Timer durationTimer;

        /// <summary>
        /// Subject that has the event when cancel is clicked.
        /// </summary>
        private readonly Subject<bool> cancelEventSubject = new Subject<bool>();

        /// <summary>
        /// Subject that has the event when complete button is clicked.
        /// </summary>
        private readonly Subject<bool> completeEventSubject = new Subject<bool>();

        /// <summary>
        /// Backing field for <see cref="IsExportCancelled"/>.
        /// </summary>
        private bool isExportCancelled;

        /// <summary>
        /// Backing field for <see cref="IsExportCompleted"/>.
        /// </summary>
        private bool isExportCompleted;

        /// <summary>
        /// Backing field for <see cref="CancelCommand"/>.
        /// </summary>
        private readonly ICommand cancelCommand;

        /// <summary>
        /// Backing field for <see cref="CompleteCommand"/>.
        /// </summary>
        private readonly ICommand completeCommand;

        /// <summary>
        /// Backing field for <see cref="OpenFolderCommand"/>.
        /// </summary>
        private readonly ICommand openFolderCommand;

        /// <summary>
        /// Backing field for <see cref="CurrentItem"/>.
        /// </summary>
        private string currentItem;

        /// <summary>
        /// Backing field for <see cref="Duration"/>.
        /// </summary>
        private TimeSpan duration;

        /// <summary>
        /// Backing field for <see cref="Status"/>.
        /// </summary>
        private string status;

        /// <summary>
        /// Backing field for <see cref="FileSizeSum"/>.
        /// </summary>
        private string fileSizeSum;

        /// <summary>
        /// Backing field for <see cref="ObjectCount"/>.
        /// </summary>
        private int objectCount;

        /// <summary>
        /// Backing field for <see cref="FileCount"/>.
        /// </summary>
        private int fileCount;

        /// <summary>
        /// Backing field for <see cref="EntryCount"/>.
        /// </summary>
        private int entryCount;

        /// <summary>
        /// Backing field for the total file size.
        /// </summary>
        private long fileSizeSumBytes;

        /// <summary>
        /// The export parameters.
        /// </summary>
        private ExportRequest parameters;

        /// <summary>
        /// The file size formatter.
        /// </summary>
        private readonly FileSizeFormatter sizeFormatter;

        /// <summary>
        /// Updates the status.
        /// </summary>
        private void UpdateStatus()
        {
            // A cancelled export shows the cancelling text until it finishes, then the cancel
            // text; one that finishes uncancelled shows the complete text. While neither flag is
            // set, as after StartExport clears both, there is no status.
            this.Status 
                = this.IsExportCompleted
                ? (this.IsExportCancelled ? Resources.Strings.ExportPage_CancelText : Resources.Strings.ExportPage_CompleteText)
                : this.IsExportCancelled
                ? Resources.Strings.ExportPage_CancellingText
                : null;
        }

        /// <summary>
        /// Triggers an update of properties, depending on the property.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the two flags feed Status. Listening to every property would recompute it on
            // each counter or duration tick.
            if (e.PropertyName == nameof(this.IsExportCancelled)
                || e.PropertyName == nameof(this.IsExportCompleted))
            {
                this.UpdateStatus();
            }
        }

        /// <see cref="IExportViewModel.Items"/>
        public ObservableCollection<IExportItemViewModel> Items { get => this.items; }

        /// <see cref="IExportViewModel.UserCancelled"/>
        public IObservable<bool> UserCancelled => this.cancelEventSubject;

        /// <see cref="IExportViewModel.CompleteClicked"/>
        public IObservable<bool> CompleteClicked => this.completeEventSubject;

        /// <see cref="IExportViewModel.IsExportCancelled"/>
        public bool IsExportCancelled
        {
            get => this.isExportCancelled;

            set
            {
                if (this.isExportCancelled != value)
                {
                    this.isExportCancelled = value;
                    // Raising the change also drives UpdateStatus through this class's own
                    // PropertyChanged subscription.
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.IsExportCompleted"/>
        public bool IsExportCompleted
        {
            get => this.isExportCompleted;

            set
            {
                if (this.isExportCompleted != value)
                {
                    this.isExportCompleted = value;
                    // Raising the change also drives UpdateStatus through this class's own
                    // PropertyChanged subscription.
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.CancelCommand"/>
        public ICommand CancelCommand => this.cancelCommand;

        /// <see cref="IExportViewModel.CompleteCommand"/>
        public ICommand CompleteCommand => this.completeCommand;

        /// <see cref="IExportViewModel.OpenFolderCommand"/>
        public ICommand OpenFolderCommand => this.openFolderCommand;

        /// <see cref="IExportViewModel.CurrentItem"/>
        public string CurrentItem
        {
            get => this.currentItem;

            private set
            {
                if (this.currentItem != value)
                {
                    this.currentItem = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.Duration"/>
        public TimeSpan Duration
        {
            get => this.duration;

            set
            {
                if (this.duration != value)
                {
                    this.duration = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.Status"/>
        public string Status
        {
            get => this.status;

            set
            {
                if (this.status != value)
                {
                    this.status = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.FileSizeSum"/>
        public string FileSizeSum
        {
            get => this.fileSizeSum;

            set
            {
                if (this.fileSizeSum != value)
                {
                    this.fileSizeSum = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.ObjectCount"/>
        public int ObjectCount
        {
            get => this.objectCount;

            set
            {
                if (this.objectCount != value)
                {
                    this.objectCount = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.FileCount"/>
        public int FileCount
        {
            get => this.fileCount;

            set
            {
                if (this.fileCount != value)
                {
                    this.fileCount = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="IExportViewModel.EntryCount"/>
        public int EntryCount
        {
            get => this.entryCount;

            set
            {
                if (this.entryCount != value)
                {
                    this.entryCount = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExportViewModel(FileSizeFormatter sizeFormatter)
        {
            this.items = new ObservableCollection<IExportItemViewModel>();
            // The timer is created stopped, with no due time or period. It starts ticking only
            // when StartExport calls StartTimerUpdate.
            this.durationTimer = new Timer(this.OnDurationTimer);
            this.cancelCommand = new RelayCommand(this.CancelCommandHandler, this.CancelCommandCanExecuteHandler);
            this.completeCommand = new RelayCommand(this.CompleteCommandHandler, _ => true);
            this.openFolderCommand = new RelayCommand(this.OpenFolderCommandHandler, _ => true);
            // This subscribes to its own event, so Status follows the two flags without each
            // setter having to call UpdateStatus.
            this.PropertyChanged += OnPropertyChanged;
            this.sizeFormatter = sizeFormatter;
        }

        /// <see cref="IExportViewModel.Cancel"/>
        public void Cancel()
        {
            // The flag is set before the event is pushed. Subscribers reacting to UserCancelled
            // then already see IsExportCancelled as true, and the cancel command can no longer
            // execute.
            this.IsExportCancelled = true;
            this.cancelEventSubject.OnNext(true);
        }

        /// <see cref="IExportViewModel.Complete"/>
        public void Complete()
        {
            this.completeEventSubject.OnNext(true);
        }

        /// <summary>
        /// Opens the folder of the export.
        /// </summary>
        public void OpenFolder()
        {
            // Before StartExport there are no parameters, so the path is null and nothing is
            // opened.
            string exportFolderPath = this.parameters?.GetOutputFolder();

            if (exportFolderPath != null)
            {
                // The parent directory of the export folder path is opened. Any failure to start
                // the shell is swallowed so that a missing folder does not crash the view.
                try
                {
                    using Process p = Process.Start(Path.GetDirectoryName(exportFolderPath));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <see cref="IExportViewModel.StartExport"/>
        public void StartExport(ExportRequest parameters)
        {
            // Everything is reset before the timer starts, so a reused view model does not carry
            // rows, counts, sizes or time from an earlier run.
            this.IsExportCompleted = false;
            this.IsExportCancelled = false;
            this.Duration = TimeSpan.Zero;
            this.CurrentItem = null;
            this.ObjectCount = 0;
            this.FileCount = 0;
            this.EntryCount = 0;
            this.Items.Clear();
            this.fileSizeSumBytes = 0;
            this.FileSizeSum = null;
            this.parameters = parameters;
            this.StartTimerUpdate();
        }

        /// <summary>
        /// Updates the total duration of the export.
        /// </summary>
        private void UpdateDuration()
        {
            // The timer callback runs on a thread-pool thread, so the increment is posted to avoid
            // changing a bound property off the UI thread.
            this.Post(() => this.UpdateDurationAfterTimerTriggered());
        }

        /// <summary>
        /// Starts the duration timer.
        /// </summary>
        /// <remarks>
        /// Starts an update loop that updates <see cref="Duration"/>.
        /// </remarks>
        private void StartTimerUpdate()
        {
            // This ticks once per second after a one-second delay. Each tick adds exactly one
            // second, so Duration counts ticks rather than measuring elapsed wall time.
            this.durationTimer.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Stops the duration timer.
        /// </summary>
        /// <remarks>
        /// Stops updating <see cref="Duration"/>.
        /// </remarks>
        private void StopTimerUpdate()
        {
            // Timeout.Infinite for both due time and period suspends the timer without disposing
            // it, so a later StartExport can restart it.
            this.durationTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <see cref="IExportViewModel.FinishExport"/>
        public void FinishExport()
        {
            // The timer is stopped first so that no further tick adds a second after the export is
            // shown as completed. A tick already posted can still land afterwards.
            this.StopTimerUpdate();
            this.IsExportCompleted = true;
            this.CurrentItem = null;
        }

        /// <summary>
        /// Converts an <see cref="ExportEntryModel"/> to a view item model.
        /// </summary>
        /// <param name="number">The number of the entry.</param>
        /// <param name="e">The entry.</param>
        /// <returns>Returns the view model.</returns>
        private ExportItemViewModel ToItemViewModel(int number, ExportEntryModel e)
        {
            ExportItemViewModel item = new ExportItemViewModel
            {
                Number = number,
                ObjectId = e.ObjectId,
                FileId = e.FileId,
                Name = e.Title,
                Class = e.Class,
                Time = e.Time,
                ExportedFile = e.ExportedFile,
                Id = e.Id,
                Title = e.Title,
                Version = e.Version,
                FileSize = e.GetFileSize()
            };

            item.SetExportCancelled(this.IsExportCancelled);

            // Any result not listed, including future enum values, is shown as an error.
            item.Result = e.Result switch
            {
                ExportItemResult.Success => ExportItemResult.Success,
                ExportItemResult.Ignored => ExportItemResult.Ignored,
                ExportItemResult.CsvOnly => ExportItemResult.CsvOnly,
                _ => ExportItemResult.Error,
            };
            item.ResultText = e.ResultText;

            return item;
        }

        /// <see cref="IExportViewModel.OnEntryExported"/>
        public void OnEntryExported(ExportEventModel model)
        {
            this.Post(() =>
            {
                if (model is ExportEntryModel en)
                {
                    this.CurrentItem = en.ExportedFile;
                    // The display number is one-based and computed from EntryCount before it is
                    // incremented. For example, with 3 entries already shown the new item gets
                    // number 4.
                    var item = this.ToItemViewModel(this.EntryCount + 1, en);
                    this.Items.Add(item);
                    // The total is kept in bytes and reformatted on every entry, so the displayed
                    // size never drifts from rounding earlier formatted values.
                    this.fileSizeSumBytes += item.FileSize;
                    this.FileSizeSum = this.sizeFormatter.FormatSize(this.fileSizeSumBytes);
                    this.EntryCount += 1;

                    // Entries without an exported file, for example metadata-only rows, count as
                    // entries but not as files.
                    if (!string.IsNullOrWhiteSpace(en.ExportedFile))
                    {
                        this.FileCount += 1;
                    }
                }
                else if (model is ExportObjectRecord)
                {
                    // Object events only bump the counter and never add a row to Items.
                    this.ObjectCount += 1;
                }
            });
        }

        /// <summary>
        /// Handler for complete command.
        /// </summary>
        /// <param name="obj">Parameters.</param>
        private void CompleteCommandHandler(object obj)
        {
            this.Complete();
        }

        /// <summary>
        /// Handler for cancel command.
        /// </summary>
        /// <param name="obj">Parameters.</param>
        private void CancelCommandHandler(object obj)
        {
            this.Cancel();
        }

        private bool CancelCommandCanExecuteHandler(object obj)
        {
            // After a cancel the command stays disabled until StartExport clears the flag.
            return !this.IsExportCancelled;
        }

        private void OpenFolderCommandHandler(object obj)
        {
            this.OpenFolder();
        }

        private void OnDurationTimer(object obj)
        {
            this.UpdateDuration();
        }

        private void UpdateDurationAfterTimerTriggered()
        {
            // Each tick adds one second no matter how late the posted callback runs.
            this.Duration += TimeSpan.FromSeconds(1);
        }
    }
}
