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
        Task<ExportModel> Export(ExportRequestModel request, Action<ExportProgressModel> progress, System.Threading.CancellationToken ct);
    }
}
