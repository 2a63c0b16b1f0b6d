using MFilesExporter.Services;
using MFilesExporter.ViewModels.Wizard;
using System.Runtime.CompilerServices;
using System.Windows;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// Implements the main window of the product.
    /// </summary>
    internal class MainViewModel
        : ViewModelBase
        , IMainViewModel
    {
        private string
            title;
        private readonly IWizardViewModel
            wizardViewModel;
        private readonly IExportViewModel
            exportViewModel;
        private bool
            isWizardVisible;
        private bool
            isExportVisible;


        /// <summary>
        /// Contains the main window's title.
        /// </summary>
        public string
            Title
        {
            get => this.title;
            set
            {
                // The equality check suppresses redundant notifications, so assigning the same
                // title twice raises no PropertyChanged.
                if (this.title != value)
                {
                    this.title = value;
                    this.OnPropertyChanged(nameof(this.Title));
                }
            }
        }


        /// <summary>
        /// Contains the wizard view model.
        /// </summary>
        public IWizardViewModel
            WizardViewModel
        {
            get => this.wizardViewModel;
        }


        /// <summary>
        /// Contains the export view model.
        /// </summary>
        public IExportViewModel
            ExportViewModel
        {
            get => this.exportViewModel;
        }


        /// <summary>
        /// Determines whether the wizard is visible.
        /// </summary>
        public bool
            IsWizardVisible
        {
            get => this.isWizardVisible;
            set
            {
                // Only a real change raises PropertyChanged, so bindings are not refreshed when
                // the value is reassigned unchanged.
                if (this.isWizardVisible != value)
                {
                    this.isWizardVisible = value;
                    this.OnPropertyChanged(nameof(this.IsWizardVisible));
                }
            }
        }


        /// <summary>
        /// Determines whether the export is visible.
        /// </summary>
        public bool
            IsExportVisible
        {
            get => this.isExportVisible;
            set
            {
                // Same guard as IsWizardVisible; the two flags are independent and nothing here
                // forces them to be exclusive.
                if (this.isExportVisible != value)
                {
                    this.isExportVisible = value;
                    this.OnPropertyChanged(nameof(this.IsExportVisible));
                }
            }
        }


        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public MainViewModel(IWizardViewModel wizardViewModel, IExportViewModel exportViewModel, IExportService exportService, IExportWizardLauncher wizardLauncher, IAppInfo appInfo)
        {
            // The version is fixed at construction; nothing in this class rebuilds the title, so a
            // later version change would need a new assignment through Title.
            this.title = "M-Files Exporter " + appInfo.GetVersion();
            this.wizardViewModel = wizardViewModel;
            this.exportViewModel = exportViewModel;
            // Goes through the setter so the change notification fires; it must precede
            // the wizard launcher, which receives this instance and may switch the visible page.
            this.IsWizardVisible = true;
            // Runs last because it is handed the fully initialised view model, including both
            // child view models and the visibility flags.
            wizardLauncher.Show(this, wizardViewModel, exportViewModel, exportService);
        }
    }
}
