using System.Windows.Controls;

namespace MFilesExporter.Views.Wizard
{
    /// <summary>
    /// Interaction logic for ExportPage.xaml
    /// </summary>
    public partial class ExportPage : UserControl
    {
        /// <summary>
        /// Builds the controls declared in ExportPage.xaml; holds no logic of its own.
        /// </summary>
        public ExportPage()
        {
            InitializeComponent();
        }
    }
}
