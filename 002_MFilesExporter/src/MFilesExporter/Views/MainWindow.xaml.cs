using MahApps.Metro.Controls;
using System.Windows;

namespace MFilesExporter.Views
{
	public partial class MainWindowCommands : WindowCommands
	{
		/// <summary>
		/// Code-behind only loads the XAML defined for these window commands.
		/// </summary>
		public MainWindowCommands()
		{
			InitializeComponent();
		}
	}
}
