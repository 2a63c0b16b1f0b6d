/*
 * Code-behind for a wizard step view; it builds the XAML-defined content when constructed.
 */
using System.Windows.Controls;

namespace MFilesExporter.Views.Wizard
{
    public partial class StepView : UserControl
    {
        public StepView()
        {
            InitializeComponent();
        }
    }
}
