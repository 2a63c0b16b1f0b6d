/*
 * Contracts for an export results view and a confirmation view. IExportViewModel exposes the
 * exported items, counts, status and file size sum, takes StartExport, OnEntryExported and
 * FinishExport calls, and publishes UserCancelled and CompleteClicked as IObservable<bool>
 * streams. IConfirmationViewModel exposes only its visibility.
 */
using System;
using System.Collections.ObjectModel;

namespace MFilesExporter.ViewModels
{
    public interface IExportViewModel
    {
        ObservableCollection<IExportItemViewModel> Items { get; }
        IObservable<bool> UserCancelled { get; }
        IObservable<bool> CompleteClicked { get; }

        void OnEntryExported ( MFilesExporter.Models.ExportRecord exportEventModel ) ;
        void StartExport ( MFilesExporter.Models.ExportRequest exportRequest ) ;
        void FinishExport ( ) ;

        bool IsExportCancelled { get; }
        bool IsExportCompleted { get; }
        string CurrentItem { get; }
        int ObjectCount { get; }
        int FileCount { get; }
        int EntryCount { get; }
        string Status { get; }
        string FileSizeSum { get; }
    }

    public interface IConfirmationViewModel {

        bool IsVisible { get; }

    }
}
