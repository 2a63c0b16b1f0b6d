/*
 * Links the wizard and export screens through subscriptions made once in Show. When the wizard
 * completes a request, the wizard is hidden, the export screen is shown and the export runs with a
 * cancellation source that the user's cancel signal triggers. Cancellation ends quietly, and any
 * other failure goes to ErrorReporter. In every case the export screen is then finished, and its
 * complete button switches back to the wizard.
 */
using System;
using System.Threading;
using MFilesExporter.ViewModels;
using MFilesExporter.ViewModels.Wizard;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Runs each request the wizard finishes on the export screen, and returns to the wizard when
    /// the export screen is completed.
    /// </summary>
    internal class ExportWizardLauncher : IExportWizardLauncher
    {
        private readonly ErrorReporter errorReporter;

        public ExportWizardLauncher(ErrorReporter errorReporter)
        {
            this.errorReporter = errorReporter;
        }

        public void Show(IMainViewModel mainVm, IWizardViewModel wizardVm, IExportViewModel exportVm, IExportService exportService)
        {
            // The async lambda runs as a fire-and-forget handler, so every exception must be
            // caught inside it.
            wizardVm.Completed.Subscribe(async request =>
            {
                mainVm.IsWizardVisible = false;
                mainVm.IsExportVisible = true;
                exportVm.StartExport(request);
                using (var cancellation = new CancellationTokenSource())
                using (exportVm.UserCancelled.Subscribe(_ => cancellation.Cancel()))
                {
                    try
                    {
                        await exportService.Export(request, exportVm.OnEntryExported, cancellation.Token);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        errorReporter.Report(ex);
                    }
                }
                exportVm.FinishExport();
            });
            exportVm.CompleteClicked.Subscribe(_ =>
            {
                mainVm.IsExportVisible = false;
                mainVm.IsWizardVisible = true;
            });
        }
    }
}
