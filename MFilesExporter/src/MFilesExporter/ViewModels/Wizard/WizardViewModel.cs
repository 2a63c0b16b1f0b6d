/*
 * Drives a multi-step export wizard whose pages are the WizardStep enum values, and turns the
 * settings gathered on its child view models into an ExportRequest. Moving forward first validates
 * the page being left. It then runs the loading work of the page being entered, such as the vault
 * list, class counts, vault name or folder placeholders, and only then switches CurrentItem.
 * IsLoading covers that whole sequence and, through the class's own PropertyChanged handler,
 * disables Next and Back so steps cannot overlap. Errors from either phase go to the error view
 * model, not to the caller.
 */
using ClassItem = MFilesApi.Models.ClassModel;
using ClassService = MFilesApi.Services.IClassService;
using ExportService = MFilesExporter.Services.ExportService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using MFilesApi;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Services;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class WizardViewModel : ViewModelBase, IWizardViewModel
    {
        /// <summary>
        /// One item per WizardStep value; Next and Back move through this array by index, so its
        /// order is the page order.
        /// </summary>
        private readonly IWizardItemViewModel[] steps;
        private readonly ICommand nextCommand;
        private readonly ICommand backCommand;
        private readonly ICommand finishCommand;
        private readonly IVaultListViewModel vaultListViewModel;
        private readonly IConnectionViewModel connectionViewModel;
        private readonly IVersionExportViewModel versionExportViewModel;
        private readonly IClassListViewModel classListViewModel;
        private readonly IFileExportViewModel fileExportViewModel;
        private readonly IFolderTemplateViewModel folderTemplateViewModel;
        private readonly IErrorViewModel errorViewModel;
        private readonly IProgressViewModel progressViewModel;

        /// <summary>
        /// Source behind Completed; StartExport pushes one ExportRequest into it per call, and
        /// nothing here ever completes it.
        /// </summary>
        private readonly Subject<ExportRequest> completedSubject;
        private readonly ConnectionChecker connectionChecker;
        private readonly VaultService vaultService;
        private readonly ClassService classService;
        private readonly ObjectCountService objectCountService;
        private readonly ExportService exportService;
        private readonly VaultInfoFactory vaultInfoFactory;
        private readonly PlaceHolderFactory placeHolderFactory;
        /// <summary>
        /// Starts as null, so the constructor's assignment of steps[0] always counts as a change
        /// and raises PropertyChanged.
        /// </summary>
        private IWizardItemViewModel currentItem;
        private bool canBack;
        private bool canNext;
        private bool isFinishVisible;
        private bool isNextVisible;
        private bool isLoading;

        public WizardViewModel(IConnectionViewModel connectionViewModel, IVaultListViewModel vaultListViewModel,
            IVersionExportViewModel versionExportViewModel, IClassListViewModel classListViewModel,
            IFileExportViewModel fileExportViewModel, IFolderTemplateViewModel folderTemplateViewModel,
            IErrorViewModel errorViewModel, IProgressViewModel progressViewModel, ConnectionChecker connectionChecker,
            VaultService vaultService, ClassService classService, ObjectCountService objectCountService,
            ExportService exportService, VaultInfoFactory vaultInfoFactory, PlaceHolderFactory placeHolderFactory)
        {
            this.connectionViewModel = connectionViewModel;
            this.vaultListViewModel = vaultListViewModel;
            this.versionExportViewModel = versionExportViewModel;
            this.classListViewModel = classListViewModel;
            this.fileExportViewModel = fileExportViewModel;
            this.folderTemplateViewModel = folderTemplateViewModel;
            this.errorViewModel = errorViewModel;
            this.progressViewModel = progressViewModel;
            this.connectionChecker = connectionChecker;
            this.vaultService = vaultService;
            this.classService = classService;
            this.objectCountService = objectCountService;
            this.exportService = exportService;
            this.vaultInfoFactory = vaultInfoFactory;
            this.placeHolderFactory = placeHolderFactory;
            completedSubject = new Subject<ExportRequest>();
            // Enum.GetValues returns the values sorted by their numeric value, which fixes the
            // page order.
            steps = ((WizardStep[])Enum.GetValues(typeof(WizardStep)))
                .Select(step => (IWizardItemViewModel)new WizardItemViewModel { ItemType = step }).ToArray();
            // Next and Back are tied to the CanNext and CanBack properties by name. Finish is
            // always executable, and IsFinishVisible decides when it is offered.
            nextCommand = new AsyncDelegateCommand(async _ => await Next(), this, nameof(CanNext));
            backCommand = new AsyncDelegateCommand(_ => Back(), this, nameof(CanBack));
            finishCommand = new RelayCommand(_ => StartExport(), _ => true);
            // The handler must be attached before CurrentItem is set on the next line. That first
            // change computes the initial visibility and CanNext/CanBack values, which would
            // otherwise all stay false.
            PropertyChanged += OnViewModelPropertyChanged;
            CurrentItem = steps[0];
        }

        public IWizardItemViewModel[] Items => steps;

        public IWizardItemViewModel CurrentItem
        {
            get => currentItem;
            set
            {
                // Assigning the same item raises nothing, so navigation is recomputed only on a
                // real page change.
                if (currentItem != value)
                {
                    currentItem = value;
                    OnPropertyChanged(nameof(CurrentItem));
                }
            }
        }

        public ICommand NextCommand => nextCommand;
        public ICommand BackCommand => backCommand;
        public ICommand FinishCommand => finishCommand;
        public IVaultListViewModel VaultListViewModel => vaultListViewModel;
        public IConnectionViewModel ConnectionViewModel => connectionViewModel;
        public IVersionExportViewModel VersionExportViewModel => versionExportViewModel;
        public IClassListViewModel ClassListViewModel => classListViewModel;
        public IFileExportViewModel FileExportViewModel => fileExportViewModel;
        public IFolderTemplateViewModel FolderStructureViewModel => folderTemplateViewModel;
        public IErrorViewModel ErrorViewModel => errorViewModel;
        public IProgressViewModel ProgressViewModel => progressViewModel;

        public bool CanBack
        {
            get => canBack;
            set
            {
                if (canBack != value)
                {
                    canBack = value;
                    OnPropertyChanged(nameof(CanBack));
                }
            }
        }

        public bool CanNext
        {
            get => canNext;
            set
            {
                if (canNext != value)
                {
                    canNext = value;
                    OnPropertyChanged(nameof(CanNext));
                }
            }
        }

        public bool IsFinishVisible
        {
            get => isFinishVisible;
            set
            {
                if (isFinishVisible != value)
                {
                    isFinishVisible = value;
                    OnPropertyChanged(nameof(IsFinishVisible));
                }
            }
        }

        public bool IsNextVisible
        {
            get => isNextVisible;
            set
            {
                if (isNextVisible != value)
                {
                    isNextVisible = value;
                    OnPropertyChanged(nameof(IsNextVisible));
                }
            }
        }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                if (isLoading != value)
                {
                    isLoading = value;
                    OnPropertyChanged(nameof(IsLoading));
                }
            }
        }

        /// <summary>
        /// Subscribers receive one ExportRequest per StartExport call.
        /// </summary>
        public IObservable<ExportRequest> Completed => completedSubject;

        /// <summary>
        /// Next is disabled on the last page and while loading; Back is disabled on the first page
        /// and while loading. Example: on a middle page with IsLoading false, both are true. Once
        /// Next sets IsLoading to true, both become false until it is reset.
        /// </summary>
        private bool ComputeCanNext() => CurrentItem != Items.Last() && !IsLoading;
        private bool ComputeCanBack() => CurrentItem != Items.First() && !IsLoading;
        private void UpdateCanNext() => CanNext = ComputeCanNext();
        private void UpdateCanBack() => CanBack = ComputeCanBack();
        private void UpdateNavigation()
        {
            UpdateCanBack();
            UpdateCanNext();
        }

        /// <summary>
        /// On the last page Finish replaces Next, so IsFinishVisible and IsNextVisible are always
        /// opposites.
        /// </summary>
        private void UpdateIsFinishVisible()
        {
            IsFinishVisible = CurrentItem == Items.Last();
        }
        private void UpdateNextVisibility()
        {
            IsNextVisible = CurrentItem != Items.Last();
        }

        /// <summary>
        /// Reacts to this object's own property changes. A CurrentItem change recomputes visibility
        /// and navigation; an IsLoading change recomputes navigation only.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CurrentItem):
                    UpdateNextVisibility();
                    UpdateIsFinishVisible();
                    UpdateNavigation();
                    break;
                case nameof(IsLoading):
                    UpdateNavigation();
                    break;
            }
        }

        /// <summary>
        /// Back skips validation and loading; it only moves one page back and keeps
        /// ProgressViewModel in step. CanBack is false on the first page, so currentIndex - 1 is
        /// never negative here.
        /// </summary>
        public void Back()
        {
            if (CanBack)
            {
                var currentIndex = Array.IndexOf(Items, CurrentItem);
                var nextItem = Items[currentIndex - 1];
                CurrentItem = nextItem;
                ProgressViewModel.CurrentItem = nextItem.ItemType;
            }
        }

        /// <summary>
        /// Each call builds a fresh context from the current connection and vault selection.
        /// LoadClasses therefore creates one for the class list plus two per class.
        /// </summary>
        private VaultContext BuildVaultInfo() => vaultInfoFactory.CreateVaultContext(BuildExportParameters());

        /// <summary>
        /// With no vault selected, the name and the value passed to SetGuid are null. Nothing here
        /// rejects that; only validation of the SelectVault step does.
        /// </summary>
        private ExportParameters BuildExportParameters()
        {
            var connectionInfo = this.ConnectionViewModel.GetConnectionDetails();
            var vaultInfo = new VaultItem
            {
                Name = this.VaultListViewModel?.SelectedItem?.Name
            };
            vaultInfo.SetGuid(this.VaultListViewModel?.SelectedItem?.Guid);
            return new ExportParameters(connectionInfo, vaultInfo);
        }

        /// <summary>
        /// Loads data for the page being entered, not the page being left: Next passes the
        /// following item. SelectVersions and any step without a case, such as Connection, load
        /// nothing and complete at once.
        /// </summary>
        private Task RunStepTask(IWizardItemViewModel itemViewModel)
        {
            switch (itemViewModel.ItemType)
            {
                case WizardStep.SelectVault:
                    return Task.Run(() => LoadVaults());
                case WizardStep.SelectVersions:
                    return Task.FromResult(true);
                case WizardStep.SelectClasses:
                    return Task.Run(LoadClasses);
                case WizardStep.FileExport:
                    return Task.Run(SetVaultName);
                case WizardStep.ExportFolders:
                    return Task.Run(LoadFolderTemplate);
                default:
                    return Task.CompletedTask;

            }
        }

        /// <summary>
        /// Checks the page being left. Failures come back as faulted tasks rather than thrown
        /// exceptions, so Next can read the status and ReportStepError can show the message. A step
        /// type with no case faults with ArgumentOutOfRangeException.
        /// </summary>
        private Task ValidateStep(IWizardItemViewModel itemViewModel)
        {
            switch (itemViewModel.ItemType)
            {
                case WizardStep.FileExport:
                    return Task.CompletedTask;
                case WizardStep.ExportFolders:
                    return Task.FromException(new NotImplementedException());
                case WizardStep.Connection:
                    // The connection test runs on the thread pool. The exception reported by
                    // TestConnection is rethrown so the task faults and Next does not advance; the
                    // result value is ignored.
                    return Task.Run(() =>
                    {
                        var connectionInfo = ConnectionViewModel.GetConnectionDetails();
                        var (result, ex) = connectionChecker.TestConnection(connectionInfo);
                        if (ex is not null)
                        {
                            throw ex;
                        }
                    });
                case WizardStep.SelectVault:
                    return this.VaultListViewModel.SelectedItem is null
                        ? Task.FromException(new Exception("Please select a vault from the list."))
                        : Task.CompletedTask;
                case WizardStep.SelectVersions:
                    return Task.CompletedTask;
                case WizardStep.SelectClasses:
                    // At least one class must be selected. The segment size is checked only for
                    // segmented search, so a SegmentSize of 0 fails with Segmented but passes with
                    // any other search type.
                    return !this.ClassListViewModel.Items.Any(i => i.IsSelected)
                        ? Task.FromException(new Exception("Please select at least one class type."))
                        : this.ClassListViewModel switch
                        {
                            { SelectedSearchType: SearchType.Segmented, SegmentSize: < 1 }
                                => Task.FromException(new Exception("Segment size should be at least 1.")),
                            _ => Task.CompletedTask
                        };
                default: return Task.FromException(new ArgumentOutOfRangeException(nameof(itemViewModel), itemViewModel.ItemType, "Unknown ItemViewModel subtype."));

            }
        }

        /// <summary>
        /// The returned continuation completes normally even when the watched task faulted, so
        /// awaiting it does not throw. A faulted task passes its full exception text to SetError;
        /// any other outcome, including cancellation, passes null.
        /// </summary>
        private Task ReportStepError(Task task, IWizardItemViewModel currentItem)
        {
            return task.ContinueWith(t =>
            {
                var message = t switch
                {
                    { Status: not TaskStatus.RanToCompletion, IsFaulted: true } => t.Exception?.ToString(),
                    _ => null
                };
                ErrorViewModel.SetError(message);
            });
        }

        /// <summary>
        /// ContinueStep returns a Task, so ContinueWith yields a Task&lt;Task&gt;. Unwrap gives a
        /// task that finishes only when loading and navigation finish, and that carries their
        /// exception.
        /// </summary>
        private Task UnwrapStepTask(Task task)
        {
            return task.ContinueWith(ContinueStep).Unwrap();
        }

        /// <summary>
        /// Runs only after validation succeeded. CanNext was true when Next began, so the current
        /// page is not the last one and currentIndex + 1 is within the array. If the loading task
        /// throws, the await propagates it and the page does not change.
        /// </summary>
        private async Task ContinueStep(Task task)
        {
            if (task.Status == TaskStatus.RanToCompletion)
            {
                var currentIndex = Array.IndexOf(Items, CurrentItem);
                var nextItem = Items[currentIndex + 1];
                await RunStepTask(nextItem);
                // navigate to the next page
                this.Send(() =>
                {
                    // The page changes only after the target page's data has loaded, and the
                    // change re-runs the property handler.
                    CurrentItem = nextItem;
                    ProgressViewModel.CurrentItem = nextItem.ItemType;
                });
            }
        }

        /// <summary>
        /// Does nothing when CanNext is false, which also covers repeated calls while a step is
        /// still running.
        /// </summary>
        public async Task Next()
        {
            if (CanNext)
            {
                IsLoading = true;
                var currentItem = this.CurrentItem;
                var task = ValidateStep(currentItem);

                // Awaiting the error-reporting continuation rather than the task means a failed
                // validation never throws out of Next. The validation task has finished by now, so
                // the status check below sees its final state.
                await this.ReportStepError(task, currentItem);

                // Only a successful validation moves on; a faulted one leaves the user on the same
                // page with the error shown.
                if (task.Status == TaskStatus.RanToCompletion)
                {
                    var execTask = UnwrapStepTask(task);
                    await this.ReportStepError(execTask, currentItem);
                }

                // Clearing IsLoading re-enables Next and Back through the property handler.
                IsLoading = false;
            }

        }

        /// <summary>
        /// Validation and CanNext are not rechecked here. The request combines the connection and
        /// vault, selected class ids, file-export settings, folder template, search options and
        /// version options. The download type is fixed to Default and the object-type filter is
        /// empty.
        /// </summary>
        public void StartExport()
        {
            var options = exportService.Create(BuildExportParameters(),
                ClassListViewModel.Items.Where(vm => vm.IsSelected).Select(vm => vm.Id).ToArray(),
                FileExportViewModel.MetadataFilePath,
                FileExportViewModel.IsExportFilesChecked,
                FileExportViewModel.FileFolder,
                ClassListViewModel.IsExportDeletedItemsEnabled,
                FolderStructureViewModel.CustomFolderTemplate,
                ClassListViewModel.SelectedSearchType,
                ClassListViewModel.SegmentSize,
                DownloadType.Default,
                VersionExportViewModel.GetExportOptions(),
                new ObjectTypeFilter[0]);
            // Subject delivers synchronously, so subscribers handle the request before this call
            // returns.
            completedSubject.OnNext(options);
        }

        /// <summary>
        /// Counts a single class id, with no object-type filter.
        /// </summary>
        private int CountObjects(VaultContext vault, ClassItem classItem, CountKind countKind)
        {
            return objectCountService.Count(vault, new[] { classItem.Id }, countKind, new ObjectTypeFilter[0]);
        }

        /// <summary>
        /// Fetches vaults with the details entered on the connection page, then replaces the whole
        /// vault list through Send. RunStepTask does not use the return value.
        /// </summary>
        private VaultItem[] LoadVaults()
        {
            var vaults = vaultService.ListFromConnectionInfo(this.ConnectionViewModel.GetConnectionDetails());
            this.Send(() =>
            {
                VaultListViewModel.Items = vaults.Select(v => new VaultListItemViewModel
                {
                    Name = v.Name,
                    Guid = v.GetGuid(),
                }).ToArray();
            });
            return vaults;
        }

        /// <summary>
        /// Every class starts out selected. The counts for each class are fetched on the calling
        /// thread, before the list is handed to Send.
        /// </summary>
        private void LoadClasses()
        {
            // get the classes of the vault
            var classes = classService.GetObjectClasses(BuildVaultInfo());
            // Two count calls per class, made one class after another: three classes mean six
            // calls before the list appears.
            var items = classes.Select(CountClassItems).ToArray();
            this.Send(() =>
            {
                // Each reload replaces Items, so selections from an earlier visit are reset.
                ClassListViewModel.Items = items.Select(item =>
                {
                    var vm = new ClassListItemViewModel
                    {
                        Name = item.item.Name,
                        Id = item.item.Id,
                        TotalItems = item.totalItemCount,
                        DeletedItems = item.deletedCount,
                        NotDeletedItems = item.normalItemsCount,
                        IsSelected = true,
                    };
                    return vm;
                }).ToArray();
            });
        }

        /// <summary>
        /// The total is the sum of the two counts: 2 deleted and 10 not deleted give TotalItems 12.
        /// </summary>
        private (ClassItem item, int deletedCount, int normalItemsCount, int totalItemCount) CountClassItems(ClassItem item)
        {
            var deletedCount = CountObjects(BuildVaultInfo(), item, CountKind.Deleted);
            var normalItemsCount = CountObjects(BuildVaultInfo(), item, CountKind.NotDeleted);
            var totalItemCount = deletedCount + normalItemsCount;
            return (item, deletedCount, normalItemsCount, totalItemCount);
        }

        /// <summary>
        /// With no vault selected, the file-export page receives an empty string instead of null.
        /// </summary>
        private void SetVaultName()
        {
            this.Send(()=>{
            FileExportViewModel.Vault = this.VaultListViewModel.SelectedItem?.Name ?? string.Empty;
            });
        }

        /// <summary>
        /// Classes are fetched from the vault again rather than reused from the class list, then
        /// filtered to the ids still selected there.
        /// </summary>
        private void LoadFolderTemplate()
        {
            // get the classes of the vault
            var classes = classService.GetObjectClasses(BuildVaultInfo());
            this.Send(() =>
            {
                // The base folder is copied from the file folder chosen on the file-export page
                // each time this page is entered.
                FolderStructureViewModel.BaseExportFolder = FileExportViewModel.FileFolder;
                var selectedIds = ClassListViewModel.Items.Where(vm => vm.IsSelected).Select(vm => vm.Id);
                var selectedClasses = classes.Where(item => selectedIds.Contains(item.Id)).ToArray();
                var items = placeHolderFactory.Create(selectedClasses);

                // Clearing first keeps placeholders from piling up when the page is entered again
                // after going back.
                FolderStructureViewModel.PlaceHolderItems.Clear();
                foreach (var item in items)
                {
                    FolderStructureViewModel.PlaceHolderItems.Add(item);
                }
            });
        }
    }
}
