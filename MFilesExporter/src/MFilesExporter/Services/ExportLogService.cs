/*
 * Records each exported file as one Serilog information event, whose path, extension and
 * modification time become named properties of the event.
 */
using System;
using Serilog;

namespace MFilesExporter.Services
{
    internal interface IExportLogService
    {
        void LogExportedFile(string path, string extension, DateTime modifiedUtc);
    }

    /// <summary>
    /// Writes one log line for each exported file.
    /// </summary>
    internal class ExportLogService : IExportLogService
    {
        private readonly ILogger logger;

        public ExportLogService(ILogger logger)
        {
            this.logger = logger;
        }

        public void LogExportedFile(string path, string extension, DateTime modifiedUtc)
        {
            // The "u" format appends Z without converting the time, so modifiedUtc must already be
            // UTC for the logged value to be right.
            logger.Information("Exported {Path} ({Extension}, modified {Modified:u})", path, extension, modifiedUtc);
        }
    }
}
