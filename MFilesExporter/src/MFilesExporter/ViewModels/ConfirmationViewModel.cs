/*
 * Mirrors the confirmation service's latest request for the view. Each request published on
 * Requests is stored on the view model's synchronization context, and then the three derived
 * properties are raised so bindings re-read them. The OK and Cancel commands are always enabled
 * and send true or false back to the service's Respond.
 */
using System;
using System.Windows.Input;
using MFilesExporter.Models;
using MFilesExporter.Services;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// Shows the pending confirmation request, if any, and answers it.
    /// </summary>
    internal class ConfirmationViewModel : ViewModelBase, IConfirmationViewModel
    {
        private ConfirmationRequest request;

        public ConfirmationViewModel(IConfirmationService confirmationService)
        {
            OkCommand = new RelayCommand(_ => confirmationService.Respond(true), _ => true);
            CancelCommand = new RelayCommand(_ => confirmationService.Respond(false), _ => true);
            // Post moves the update onto the view model's context, since requests may be published
            // from a worker thread.
            confirmationService.Requests.Subscribe(r => Post(() =>
            {
                request = r;
                OnPropertyChanged(nameof(Message));
                OnPropertyChanged(nameof(IsCancelVisible));
                OnPropertyChanged(nameof(IsVisible));
            }));
        }

        public string Message => request?.Message;

        /// <summary>
        /// A null request compares as not equal, so Cancel is hidden both when nothing is pending
        /// and for OK-only prompts.
        /// </summary>
        public bool IsCancelVisible => request?.Type == ConfirmationType.OkCancel;

        public bool IsVisible => request != null;

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }
    }
}
