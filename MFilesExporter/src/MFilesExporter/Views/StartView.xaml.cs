using System.Windows.Controls;

namespace MFilesExporter.Views
{
    /// <summary>
    /// Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView : UserControl
    {
        /// <summary>
        /// Only loads the markup; the view has no logic of its own.
        /// </summary>
        public StartView()
        {
            InitializeComponent();
        }
    }
}
