/*
 * Adds an Export overload with no token that forwards to IExportService.Export with
 * CancellationToken.None, so such a call cannot be cancelled.
 */
using System;
using System.Threading.Tasks;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    static class ExportServiceExtensions
    {
        public static Task<ExportResult> Export( this IExportService exportService, ExportRequest request, Action<ExportRecord> progress )
        {
            return exportService.Export(request, progress, System.Threading.CancellationToken.None);
        }
    }
}
