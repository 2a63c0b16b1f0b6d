/*
 * Shows the export wizard using the given view models and the export service.
 */
using MFilesExporter.ViewModels;
using MFilesExporter.ViewModels.Wizard;

namespace MFilesExporter.Services
{
    internal interface IExportWizardLauncher
    {
        void Show(IMainViewModel mainVm, IWizardViewModel wizardVm, IExportViewModel exportVm, IExportService exportService);
    }
}
