/*
 * Code-behind for a wizard page that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace MFilesExporter.Views.Wizard
{
    public partial class WizardPage : UserControl
    {
        public WizardPage()
        {
            InitializeComponent();
        }
    }
}
