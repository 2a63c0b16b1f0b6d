using System.Windows.Controls;

namespace MFilesExporter.Views
{
    public partial class SettingsView : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined layout of the settings screen.
        /// </summary>
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
