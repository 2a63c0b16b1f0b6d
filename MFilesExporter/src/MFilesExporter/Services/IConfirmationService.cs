using System;
using System.Threading.Tasks;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Asks the user to confirm a message and hands the answer back to the one who asked.
    /// </summary>
    internal interface IConfirmationService
    {
        IObservable<ConfirmationRequest> Requests { get; }
        ConfirmationRequest CurrentRequest();
        Task<bool> RequestConfirmation(ConfirmationRequest request);
        void Respond(bool isConfirm);
    }
}
