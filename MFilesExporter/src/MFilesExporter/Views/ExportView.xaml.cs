/*
 * Code-behind for the export view; it builds the XAML-defined content when constructed.
 */
using System.Windows.Controls;


namespace MFilesExporter.Views
{
    public partial class ExportView : UserControl
    {
        public ExportView()
        {
            InitializeComponent();
        }
    }
}
