using MFilesExporter.Models;
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Serializes confirmation requests: at most one is pending, and Requests replays the current
    /// request (or null) to new subscribers.
    /// </summary>
    internal class ConfirmationGate : IConfirmationService
    {
        private readonly BehaviorSubject<ConfirmationRequest> _requestedConfirmation;
        private TaskCompletionSource<bool> _taskCompletionSource;

        public IObservable<ConfirmationRequest> Requests => _requestedConfirmation;

        public ConfirmationRequest CurrentRequest() => _requestedConfirmation.Value;

        public ConfirmationGate()
        {
            _requestedConfirmation = new BehaviorSubject<ConfirmationRequest>(null);
        }

        public async Task<bool> RequestConfirmation(ConfirmationRequest request)
        {
            // Waits until no request is pending before publishing this one, so one Respond never
            // completes two requests, and of several waiting requests one is published at a time.
            while (_taskCompletionSource != null)
            {
                await _taskCompletionSource.Task;
            }
            var taskCompletionSource = _taskCompletionSource = new TaskCompletionSource<bool>();
            _requestedConfirmation.OnNext(request);
            return await taskCompletionSource.Task;
        }

        public void Respond(bool isConfirm)
        {
            if (_taskCompletionSource != null)
            {
                // Clearing the source and publishing null tells views that no request is pending;
                // Respond with none pending is ignored. Both come before the answer, whose
                // continuations may publish a waiting request at once.
                var taskCompletionSource = _taskCompletionSource;
                _taskCompletionSource = null;
                _requestedConfirmation.OnNext(null);
                taskCompletionSource.TrySetResult(isConfirm);
            }
        }
    }
}
