using MFilesExporter.Models;
using System;
using System.Threading.Tasks;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Runs an export, reporting progress through the callback and stopping on the cancellation
    /// token.
    /// </summary>
    internal interface IExportService
    {
        Task<ExportResult> Export(ExportRequest request, Action<ExportRecord> progress, System.Threading.CancellationToken ct);

        /// <summary>
        /// Runs the request from the command line, or the window when there is none, and gives the
        /// process result.
        /// </summary>
        Task<ProcessResult> Execute(ExportRequest request, Func<ExportOutcome> takeOverPage);
    }
}
