/*
 * Code-behind for the main view that only loads its XAML content.
 */
using System.Windows.Controls;

namespace MFilesExporter.Views
{
	public partial class MainView : UserControl
	{
		public MainView()
		{
			InitializeComponent();
		}
	}
}
