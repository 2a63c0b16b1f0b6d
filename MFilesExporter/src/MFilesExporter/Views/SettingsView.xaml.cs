using System.Windows.Controls;
using MFilesExporter.ViewModels;

namespace MFilesExporter.Views
{
    public partial class SettingsView : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined layout of the settings screen; the purchase and support pages
        /// open through methods of the view model, so their buttons take the commands when the
        /// DataContext arrives.
        /// </summary>
        public SettingsView()
        {
            InitializeComponent();
            DataContextChanged += (_, e) =>
            {
                Purchase.Command = (e.NewValue as LicenseViewModel)?.GetViewLicenseCommand();
                Support.Command = (e.NewValue as LicenseViewModel)?.GetOpenLicensePageCommand();
            };
        }
    }
}
