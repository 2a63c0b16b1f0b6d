/*
 * Code-behind for the shell view; it builds the XAML-defined content when constructed.
 */
using System.Windows.Controls;

namespace MFilesExporter.Views
{
    public partial class ShellView : UserControl
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
