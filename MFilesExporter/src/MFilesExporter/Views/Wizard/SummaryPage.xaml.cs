/*
 * Code-behind for the summary wizard page; it only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace MFilesExporter.Views.Wizard
{
    /// <summary>Interaction logic for SummaryPage.xaml</summary>
    public partial class SummaryPage : UserControl
    {
        public SummaryPage()
        {
            InitializeComponent();
        }
    }
}
