using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;

namespace MFilesExporter
{
	/// <summary>
	/// A command that can execute while a boolean property of its owner is true, and raises
	/// CanExecuteChanged whenever the owner reports that property changed.
	/// </summary>
	public class AsyncDelegateCommand : ICommand
	{
		private readonly Action<object> ExecuteMethod;
		private readonly object Owner;
		private readonly PropertyInfo CanExecuteProperty;

		public AsyncDelegateCommand(Action<object> executeMethod, INotifyPropertyChanged owner, string canExecutePropertyName)
		{
			ExecuteMethod = executeMethod;
			Owner = owner;
			CanExecuteProperty = owner.GetType().GetProperty(canExecutePropertyName);
			owner.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == canExecutePropertyName)
				{
					CanExecuteChanged?.Invoke(this, EventArgs.Empty);
				}
			};
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter) => (bool)CanExecuteProperty.GetValue(Owner);

		public void Execute(object parameter) => ExecuteMethod(parameter);
	}
}
