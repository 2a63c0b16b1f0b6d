/*
 * Status contract that decides asynchronously whether a status should be exported, streams
 * progress, sets busy state and returns the latest export.
 */
using System;
using System.Threading.Tasks;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    internal interface IExportStatusStream
    {
        Task<bool> ShouldExportAsync(ExportStatus status);
        IObservable<ExportStatus> ProgressStream { get; }
        void SetBusy(bool isBusy);
        ExportStatus GetLatestExport();
    }
}
