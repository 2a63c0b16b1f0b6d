/*
 * Supplies fixed sample values for the main view at design time: wizard shown, export hidden, and
 * the product title.
 */
using MFilesExporter.ViewModels;

namespace MFilesExporter.DesignTime.ViewModels
{
    internal class DesignTimeMainViewModel : IMainViewModel
    {
        public bool IsWizardVisible { get; set; }

        public bool IsExportVisible { get; set; }

        public string Title { get; set; }

        public DesignTimeMainViewModel()
        {
            IsWizardVisible = true;
            Title = "Vault Exporter for M-Files";
        }
    }
}
