using MahApps.Metro.Controls;
using MFilesExporter.ViewModels;
using System.Windows;

namespace MFilesExporter.Views
{
	public partial class MainWindowCommands : WindowCommands
	{
		/// <summary>
		/// Loads the XAML defined for these window commands; the check for updates is a method of
		/// the view model, so its button takes the command when the DataContext arrives.
		/// </summary>
		public MainWindowCommands()
		{
			InitializeComponent();
			DataContextChanged += (_, e) => CheckForUpdates.Command = (e.NewValue as TitleViewModel)?.CheckCommand();
		}
	}
}
