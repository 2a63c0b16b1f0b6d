/*
 * Wizard navigation: an array of pages with a settable current page, a synchronous Back and an
 * awaitable Next, and a loading flag. It also shares the error and connection view models and
 * exposes an observable named Completed that emits ExportRequest values.
 */
using MFilesExporter.Models;
using System;
using System.Threading.Tasks;

namespace MFilesExporter.ViewModels.Wizard
{
    public interface IWizardViewModel
    {
        IWizardItemViewModel[] Items { get; }
        IWizardItemViewModel CurrentItem { get; set; }        
        IErrorViewModel ErrorViewModel { get; }
        IConnectionViewModel ConnectionViewModel { get; }
        void Back();
        Task Next();
        bool IsLoading { get; }
        IObservable<ExportRequest> Completed { get; }
    }
}
