using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace MFilesExporter
{
    /// <summary>
    /// Raises property changes, and runs work on the synchronization context the view model was
    /// made on (the dispatcher's in the program), or directly where there is none.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Queues the action and returns at once.
        /// </summary>
        protected void Post(Action action)
        {
            if (context == null)
            {
                action();
            }
            else
            {
                context.Post(_ => action(), null);
            }
        }

        /// <summary>
        /// Runs the action and returns when it is done.
        /// </summary>
        protected void Send(Action action)
        {
            if (context == null)
            {
                action();
            }
            else
            {
                context.Send(_ => action(), null);
            }
        }
    }
}
