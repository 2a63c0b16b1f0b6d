using System;
using System.Diagnostics;
using System.Windows.Input;

namespace MFilesExporter
{
	/// <summary>
	/// Adapts an execute delegate and a can-execute predicate into a WPF ICommand for binding.
	/// </summary>
	public class RelayCommand : ICommand
	{
		private readonly Action<object> ExecuteMethod;
		private readonly Predicate<object> CanExecuteMethod;

		public RelayCommand(Action<object> executeMethod, Predicate<object> canExecuteMethod)
		{
			ExecuteMethod = executeMethod;
			CanExecuteMethod = canExecuteMethod;
		}

		[DebuggerStepThrough]
		public bool CanExecute(object parameter) => CanExecuteMethod(parameter);

		/// <summary>
		/// Handlers join CommandManager.RequerySuggested, so WPF re-queries CanExecute after input
		/// changes; the command never raises the event itself.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add => CommandManager.RequerySuggested += value;
			remove => CommandManager.RequerySuggested -= value;
		}

		public void Execute(object parameter) => ExecuteMethod(parameter);
	}
}
