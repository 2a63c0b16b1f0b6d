/*
 * Tracks an error message for the wizard and whether it should be shown. IsVisible is recomputed
 * from HasError and IsConfirmed whenever ErrorMessage or IsConfirmed changes. SetError shows a new
 * message, and ConfirmCommand hides it by setting IsConfirmed until the next SetError.
 */
using System.Windows.Input;
using MFilesExporter.ViewModels;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class ErrorViewModel : ViewModelBase, IErrorViewModel
    {
        private bool _IsConfirmed;
        public bool IsConfirmed
        {
            get
            {
                return _IsConfirmed;
            }
            set
            {
                if (_IsConfirmed != value)
                {
                    _IsConfirmed = value;
                    OnPropertyChanged(nameof(IsConfirmed));
                }
            }
        }
        private string _ErrorMessage;
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                if (_ErrorMessage != value)
                {
                    _ErrorMessage = value;
                    OnPropertyChanged(nameof(ErrorMessage));
                }
            }
        }
        private bool _IsVisible;
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }

        /// <summary>
        /// True for any message that is not null, empty or whitespace only. It raises no change
        /// notification of its own; only IsVisible is updated as it changes.
        /// </summary>
        public bool HasError
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ErrorMessage);
            }
        }
        private readonly ICommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                return _ConfirmCommand;
            }
        }
        public ErrorViewModel()
        {
            // The command can always execute.
            _ConfirmCommand = new RelayCommand(_ => Confirm(), _ => true);
            PropertyChanged += UpdateVisibility;
        }
        /// <summary>
        /// Setting IsVisible raises PropertyChanged for IsVisible, which the handler below ignores,
        /// so this does not recurse.
        /// </summary>
        private void UpdateVisibility()
        {
            IsVisible = HasError && !IsConfirmed;
        }

        /// <summary>
        /// This overload, with the event signature, is the one attached in the constructor.
        /// </summary>
        private void UpdateVisibility(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ErrorMessage):
                case nameof(IsConfirmed):
                    UpdateVisibility();
                    break;
            }
        }

        /// <summary>
        /// Clearing IsConfirmed after the message matters when the same text is set again after a
        /// confirmation. In that case ErrorMessage raises nothing, but IsConfirmed going from true
        /// to false still recomputes IsVisible and shows the error again. Passing null or
        /// whitespace hides it.
        /// </summary>
        public void SetError(string error)
        {
            this.ErrorMessage = error;
            this.IsConfirmed = false;
        }


        private void Confirm()
        {
            this.IsConfirmed = true;
        }
    }
}
