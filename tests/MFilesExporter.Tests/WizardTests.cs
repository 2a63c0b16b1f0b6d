/*
 * Tests for the export wizard and the main window's screens, built from the same view models and
 * services the container joins and run against TestVault's sample vault. The static Wizard helper
 * assembles the wizard, optionally with a search that records whether class counts ran inside a UI
 * context's Send. Screens wraps that wizard in the export screen and main window and appends each
 * status text to the shared statuses list. Tests drive the steps through Next, Back and
 * FinishCommand, then check the current step, the error panel, the published ExportRequest or the
 * export screen's totals. Until polls for asynchronous completion, and NextFails checks that a
 * refused step stays put with a visible error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Services;
using MFilesExporter.ViewModels;
using MFilesExporter.ViewModels.Wizard;
using Serilog;
using Xunit;

namespace MFilesExporter.Tests
{
    public class WizardTests
    {
        /// <summary>
        /// The smallest stand-in for FolderTemplateViewModel, whose constructor needs WPF.
        /// </summary>
        private class FolderTemplate : IFolderTemplateViewModel
        {
            public string BaseExportFolder { get; set; }
            /// <summary>
            /// Base and template are joined with one backslash, so a base of "C:\out" and the
            /// default template give "C:\out\{Customer}\".
            /// </summary>
            public string ExportFolder => BaseExportFolder + "\\" + CustomFolderTemplate;
            /// <summary>
            /// The walk-through test expects this default back unchanged from the request's
            /// GetFolderTemplate.
            /// </summary>
            public string CustomFolderTemplate { get; set; } = "{Customer}\\";
            public ObservableCollection<IPlaceHolderViewModel> PlaceHolderItems { get; } = new ObservableCollection<IPlaceHolderViewModel>();
        }

        /// <summary>
        /// The export screen's status texts in the order they were shown.
        /// </summary>
        private readonly List<string> statuses = new List<string>();

        /// <summary>
        /// A UI thread's context whose Send runs the work at once and tells while it runs.
        /// </summary>
        private class UiContext : SynchronizationContext
        {
            /// <summary>
            /// True only for the duration of a Send call; the finally resets it even if the
            /// callback throws, so later counts are not wrongly marked as sent.
            /// </summary>
            public bool IsSending { get; private set; }

            public override void Send(SendOrPostCallback d, object state)
            {
                IsSending = true;
                try { d(state); } finally { IsSending = false; }
            }
        }

        /// <summary>
        /// The real search, noting for each count whether the UI context was running work.
        /// </summary>
        private class WatchedSearch : ISearchService
        {
            /// <summary>
            /// Both members delegate to this real search; only CountObjects is observed.
            /// </summary>
            private readonly ISearchService search = TestVault.SearchService();
            public readonly UiContext Ui = new UiContext();
            public readonly List<bool> CountedInSend = new List<bool>();

            public IEnumerable<IObjectVersionInfo> SearchObjects(IVaultContext vault, int[] ids, DeletedFilterMode mode, SearchType type, int index) =>
                search.SearchObjects(vault, ids, mode, type, index);

            public int CountObjects(IVaultContext vault, int[] ids, DeletedFilterMode mode)
            {
                // Recorded before delegating, so every call leaves exactly one entry even when the
                // search throws.
                CountedInSend.Add(Ui.IsSending);
                return search.CountObjects(vault, ids, mode);
            }
        }

        /// <summary>
        /// The wizard joined as the container joins it. Without a synchronization context the view
        /// models' Post and Send run at once, so nothing is left queued when a step returns. The
        /// dialog service gets no window provider: its Window type cannot load under Mono, and no
        /// dialog is opened here.
        /// </summary>
        private static WizardViewModel Wizard(string password = "secret", WatchedSearch search = null)
        {
            // With no WatchedSearch this sets null, which clears any context an earlier test left
            // on the thread; otherwise the UiContext is installed while the view models are built.
            SynchronizationContext.SetSynchronizationContext(search?.Ui);
            var connections = new ServerConnectionFactory();
            var vaults = new VaultService(connections);
            // The one ExportService instance goes to both FileExportViewModel and the wizard, so
            // they share the same path logic.
            var paths = new Services.ExportService();
            var connection = new ConnectionViewModel { AuthenticationMode = AuthenticationMode.MFilesAccount, Username = "admin", Password = password };
            return new WizardViewModel(connection, new VaultListViewModel(), new VersionExportViewModel(), new ClassListViewModel(),
                new FileExportViewModel(paths, new DialogService(null), vaults), new FolderTemplate(),
                new ErrorViewModel(), new ProgressViewModel(new StepIndicatorRenderer(), new ItemFactory()), new ConnectionChecker(connections),
                vaults, new ObjectClassProvider(new ModelFactory()), new ObjectCountService((ISearchService)search ?? TestVault.SearchService()), paths,
                new VaultInfoFactory(connections), new PlaceHolderFactory());
        }

        /// <summary>
        /// The main window's view models over the real export engine, and the wizard filled in as
        /// its steps leave it: the sample vault, its class and the given export folder.
        /// </summary>
        private (WizardViewModel wizard, ExportViewModel export, MainViewModel main, ConfirmationGate errors) Screens(string folder)
        {
            var wizard = Wizard();
            // These three assignments fill in what the vault, class and folder steps would leave,
            // so the tests below can run FinishCommand without calling Next.
            wizard.VaultListViewModel.Items = new IVaultListItemViewModel[] { new VaultListItemViewModel { Name = "Sample Vault" } };
            wizard.ClassListViewModel.Items = new IClassListItemViewModel[] { new ClassListItemViewModel { Id = 1, IsSelected = true } };
            wizard.FileExportViewModel.Folder = folder;
            var export = new ExportViewModel(new FileSizeFormatter());
            // Every Status change is recorded, nulls included; the launcher test's second run
            // shows such a null between two completion texts.
            export.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(export.Status)) statuses.Add(export.Status); };
            // ErrorReporter passes reported errors here; the tests check CurrentRequest stays null
            // to show an export raised none.
            var errors = new ConfirmationGate();
            var main = new MainViewModel(wizard, export, TestVault.Exporter(),
                new ExportWizardLauncher(new ErrorReporter(new LoggerConfiguration().CreateLogger(), errors)),
                new ApplicationEnvironment(new VersionInfo(), new SystemClock()));
            return (wizard, export, main, errors);
        }

        private static async Task Until(Func<bool> done)
        {
            // At most 200 polls of 50 ms, about ten seconds; the final assert makes a timeout fail
            // the test instead of letting it pass silently.
            for (var i = 0; i < 200 && !done(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(done());
        }

        private static async Task NextFails(WizardViewModel wizard, string error)
        {
            // Kept so Assert.Same can prove Next did not move to another step.
            var step = wizard.CurrentItem;
            await wizard.Next();
            Assert.Same(step, wizard.CurrentItem);
            Assert.True(wizard.ErrorViewModel.HasError && wizard.ErrorViewModel.IsVisible);
            Assert.Contains(error, wizard.ErrorViewModel.ErrorMessage);
        }

        [Fact]
        public async Task Wizard_walks_every_step_and_publishes_the_request()
        {
            TestVault.Use();
            var wizard = Wizard();
            ExportRequest request = null;
            wizard.Completed.Subscribe(r => request = r);

            // From the Connection step, Next logs in and lists the vaults; the sample vault comes
            // back already selected.
            await wizard.Next();
            Assert.Equal(WizardStep.SelectVault, wizard.CurrentItem.ItemType);
            Assert.Equal("Sample Vault", wizard.VaultListViewModel.SelectedItem.Name);
            await wizard.Next();
            // A time range with only a start date; the request later holds it as
            // ExportRange(TimeRange, from, null).
            var from = new DateTime(2024, 1, 3);
            var versions = (VersionExportViewModel)wizard.VersionExportViewModel;
            (versions.VersionExportMode, versions.From) = (ExportVersionMode.TimeRange, from);
            await wizard.Next();
            var invoice = Assert.Single(wizard.ClassListViewModel.Items);
            // Id, selection, then the counts from the sample vault: 3 in total, made up of 1
            // deleted and 2 not deleted.
            Assert.Equal((1, true, 3, 1, 2), (invoice.Id, invoice.IsSelected, invoice.TotalItems, invoice.DeletedItems, invoice.NotDeletedItems));
            var classes = wizard.ClassListViewModel;
            (classes.SelectedSearchType, classes.SegmentSize, classes.IsExportDeletedItemsEnabled) = (SearchType.Segmented, 50, true);
            await wizard.Next();
            var folder = wizard.FileExportViewModel.Folder;
            // The proposed folder sits under MyDocuments\MFilesExporter and starts with the vault
            // name; the rest of the name is left unchecked.
            Assert.StartsWith(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "MFilesExporter", "Sample Vault 20"), folder);
            await wizard.Next();
            // On the last step the progress indicator must agree with the current item, and only
            // Finish is offered.
            Assert.Equal((WizardStep.ExportFolders, WizardStep.ExportFolders), (wizard.CurrentItem.ItemType, wizard.ProgressViewModel.CurrentItem));
            Assert.True(wizard.IsFinishVisible && !wizard.IsNextVisible && !wizard.CanNext);
            Assert.Equal(new[] { "Invoice/Name or title", "Invoice/Customer" },
                wizard.FolderStructureViewModel.PlaceHolderItems.Select(p => p.Group + "/" + p.Name));
            // FinishCommand runs synchronously here, so the Completed subscription has set request
            // before the assertions below.
            wizard.FinishCommand.Execute(null);

            Assert.False(wizard.ErrorViewModel.HasError);
            var vault = request.GetVaultConnection().Vault;
            Assert.Equal(("Sample Vault", "{8E1B3B0C-0000-4000-8000-000000000001}"), (vault.Name, vault.GetGuid()));
            Assert.Equal("admin", request.GetVaultConnection().GetLoginArgs().Username);
            Assert.Equal(new[] { 1 }, request.GetClassIds());
            // The metadata file and the Files folder both sit under the chosen folder, and that
            // output folder also becomes the folder template's base.
            Assert.Equal(Path.Combine(folder, "metadata.csv"), request.GetMetadataFilePath());
            Assert.Equal(Path.Combine(folder, "Files"), request.GetOutputFolder());
            Assert.Equal(request.GetOutputFolder(), wizard.FolderStructureViewModel.BaseExportFolder);
            Assert.Equal(new ExportRange(ExportVersionMode.TimeRange, from, null), request.GetVersionSettings());
            Assert.Equal((SearchType.Segmented, 50, DeletedFilterMode.All), (request.GetSearchType(), request.SegmentSize, request.GetDeletedFilter()));
            Assert.Equal("{Customer}\\", request.GetFolderTemplate());
        }

        [Fact]
        public async Task Launcher_shows_the_export_screen_for_each_request_and_returns_to_the_wizard()
        {
            TestVault.Use();
            var (wizard, export, main, errors) = Screens(TestVault.NewFolder());
            Assert.True(main.IsWizardVisible && !main.IsExportVisible);

            // Two runs show the same screens can be reused after CompleteCommand returns to the
            // wizard.
            for (var run = 0; run < 2; run++)
            {
                wizard.FinishCommand.Execute(null);
                Assert.True(!main.IsWizardVisible && main.IsExportVisible);
                await Until(() => export.IsExportCompleted);

                // The second object has no file, so its ExportedFile is empty and its result is
                // CsvOnly; that is why FileCount is 1 against an ObjectCount of 2.
                Assert.Equal(new[] { "1 Invoice 1001 Invoice 1001.pdf Success", "2 Invoice 1002  CsvOnly" },
                    export.Items.Select(i => $"{i.Number} {i.Name} {i.ExportedFile} {i.Result}"));
                Assert.Equal((2, 1, 2), (export.ObjectCount, export.FileCount, export.EntryCount));
                Assert.Equal("19 Bytes", export.FileSizeSum);
                Assert.False(export.IsExportCancelled);
                // Statuses accumulate across runs; the second run adds a null before its own
                // completion text, so Status is reset once between the two exports.
                Assert.Equal(run == 0 ? new[] { "Export completed." } : new[] { "Export completed.", null, "Export completed." }, statuses);
                Assert.Null(errors.CurrentRequest());

                // Completing hands the window back to the wizard, which the next loop iteration
                // finishes again.
                export.CompleteCommand.Execute(null);
                Assert.True(main.IsWizardVisible && !main.IsExportVisible);
            }
        }

        [Fact]
        public async Task Cancel_stops_the_export_and_still_finishes_the_screen()
        {
            TestVault.Use();
            var (wizard, export, _, errors) = Screens(TestVault.NewFolder());
            export.PropertyChanged += (_, e) =>
            {
                // Cancelling from inside the handler as soon as the first object is counted stops
                // the export after one object.
                if (e.PropertyName == nameof(export.ObjectCount) && export.ObjectCount == 1)
                {
                    export.CancelCommand.Execute(null);
                }
            };

            wizard.FinishCommand.Execute(null);
            await Until(() => export.IsExportCompleted);

            Assert.True(export.IsExportCancelled);
            // A cancelled run shows only the cancelling texts and never "Export completed.".
            Assert.Equal(new[] { "Cancelling...", "Export cancelled." }, statuses);
            Assert.Equal((1, 1), (export.ObjectCount, export.EntryCount));
            Assert.Null(errors.CurrentRequest());
        }

        [Fact]
        public async Task Next_stays_on_a_step_with_bad_input_and_shows_why()
        {
            TestVault.Use();
            // The wrong password makes the first Next fail at login, before any vault is listed.
            var wizard = Wizard("wrong");
            await NextFails(wizard, "Login failed for the user 'admin'");
            ((ErrorViewModel)wizard.ErrorViewModel).ConfirmCommand.Execute(null);
            Assert.False(wizard.ErrorViewModel.IsVisible);
            ((ConnectionViewModel)wizard.ConnectionViewModel).Password = "secret";
            await wizard.Next();
            Assert.False(wizard.ErrorViewModel.HasError);

            var vault = wizard.VaultListViewModel.SelectedItem;
            wizard.VaultListViewModel.SelectedItem = null;
            await NextFails(wizard, "Please select a vault from the list.");
            wizard.VaultListViewModel.SelectedItem = vault;
            // Two steps: from the vault list to versions, then to the class list.
            await wizard.Next();
            await wizard.Next();

            var classes = (ClassListViewModel)wizard.ClassListViewModel;
            classes.DeselectAllCommand.Execute(null);
            await NextFails(wizard, "Please select at least one class type.");
            classes.SelectAllCommand.Execute(null);
            (classes.SelectedSearchType, classes.SegmentSize) = (SearchType.Segmented, 0);
            await NextFails(wizard, "Segment size should be at least 1.");
            classes.SegmentSize = 1;
            await wizard.Next();
            Assert.Equal(WizardStep.FileExport, wizard.CurrentItem.ItemType);
        }

        [Fact]
        public async Task Class_counts_are_fetched_before_the_list_is_handed_to_the_UI_thread()
        {
            TestVault.Use();
            var search = new WatchedSearch();
            var wizard = Wizard(search: search);
            // Cleared right after construction, so the test's own awaits continue without
            // UiContext and only what the wizard took while being built can reach it.
            SynchronizationContext.SetSynchronizationContext(null);
            for (var step = 0; step < 3; step++)
            {
                await wizard.Next();
            }
            Assert.Equal(WizardStep.SelectClasses, wizard.CurrentItem.ItemType);
            // Both counts ran outside Send, meaning the counting finished before any work was
            // handed to the UI context.
            Assert.Equal(new[] { false, false }, search.CountedInSend);
        }

        [Fact]
        public async Task Back_is_refused_on_the_first_step_and_while_a_step_loads()
        {
            TestVault.Use();
            var wizard = Wizard();
            // Back on the first step is ignored and leaves CanBack false.
            wizard.Back();
            Assert.Equal(WizardStep.Connection, wizard.CurrentItem.ItemType);
            Assert.False(wizard.CanBack);
            // The buttons are told when a step starts and ends loading, not on the next click.
            var (next, back) = (new List<bool>(), new List<bool>());
            wizard.NextCommand.CanExecuteChanged += (_, _) => next.Add(wizard.NextCommand.CanExecute(null));
            wizard.BackCommand.CanExecuteChanged += (_, _) => back.Add(wizard.BackCommand.CanExecute(null));
            await wizard.Next();
            // One Next raises Next's change twice, disabled when loading starts and enabled when
            // it ends, and Back's once, now enabled.
            Assert.Equal(new[] { false, true }, next);
            Assert.Equal(new[] { true }, back);
            await wizard.Next();

            // Setting IsLoading by hand blocks Back but, as the next lines show, not Next.
            wizard.IsLoading = true;
            wizard.Back();
            await wizard.Next();
            Assert.Equal(WizardStep.SelectVersions, wizard.CurrentItem.ItemType);
            wizard.IsLoading = false;
            wizard.Back();
            // Back moves the progress indicator along with the current step.
            Assert.Equal((WizardStep.SelectVault, WizardStep.SelectVault), (wizard.CurrentItem.ItemType, wizard.ProgressViewModel.CurrentItem));
        }

        [Fact]
        public void Class_total_follows_selection_and_the_deleted_items_switch()
        {
            var a = new ClassListItemViewModel { NotDeletedItems = 8, DeletedItems = 2, TotalItems = 10, IsSelected = true };
            var b = new ClassListItemViewModel { NotDeletedItems = 5, TotalItems = 5, IsSelected = true };
            var list = new ClassListViewModel { Items = new IClassListItemViewModel[] { a, b } };
            // Without deleted items only the selected classes' NotDeletedItems count: 8 + 5 = 13;
            // with them, TotalItems: 10 + 5 = 15.
            Assert.Equal(13, list.TotalExportItemCount);
            list.IsExportDeletedItemsEnabled = true;
            Assert.Equal(15, list.TotalExportItemCount);
            b.IsSelected = false;
            // Deselecting b leaves a's total of 10, and switching deleted items off again leaves
            // its 8.
            Assert.Equal(10, list.TotalExportItemCount);
            list.IsExportDeletedItemsEnabled = false;
            Assert.Equal(8, list.TotalExportItemCount);
            list.DeselectAll();
            Assert.Equal(0, list.TotalExportItemCount);
        }

        [Fact]
        public void Port_follows_the_connection_mode()
        {
            var connection = new ConnectionViewModel();
            // A new connection starts on port 2266.
            Assert.Equal(2266, connection.Port);
            foreach (var (mode, port) in new[] { (ConnectionMode.Https, 443), (ConnectionMode.GRPC, 7767), (ConnectionMode.RPC, 2266) })
            {
                // A manual port of 1 is set before each mode change to show that the mode
                // overwrites it; ending on RPC shows that switching back gives 2266 again.
                connection.Port = 1;
                connection.ConnectionMode = mode;
                Assert.Equal(port, connection.GetConnectionDetails().Port);
            }
        }
    }
}
