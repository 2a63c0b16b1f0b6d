/*
 * Runs one export from command-line arguments: it handles Squirrel events, builds a request,
 * executes it and returns the outcome's numeric exit code.
 */
using MFilesExporter.Models;
using MFilesExporter.Factories;
using MFilesExporter.Services;
using System;

namespace MFilesExporter
{
    internal class ExportRunner
    {
        private readonly IExportService Exporter;
        private readonly ExportRequestFactory RequestFactory;
        private readonly IAppUpdater Updater;

        public ExportRunner(IExportService exporter, ExportRequestFactory requestFactory, IAppUpdater updater)
        {
            Exporter = exporter;
            RequestFactory = requestFactory;
            Updater = updater;
        }

        /// <summary>
        /// takeOverPage goes to the export service unchanged, and the int returned is the outcome's
        /// exit code cast to a number.
        /// </summary>
        public int Run(string[] args, Func<ExportOutcome> takeOverPage)
        {
            Updater.HandleSquirrelEvents();
            ExportRequest request = RequestFactory.Create(args);

            var result = Exporter.Execute(request, takeOverPage);
            return (int)result.Result.GetExitCode();
        }
    }
}
