using SquirrelEventHandler = MFilesExporter.Services.IAppUpdater;
using MFilesExporter.Models;
using MFilesExporter.Factories;
using MFilesExporter.Services;
using System;

namespace MFilesExporter
{
    internal class ExportRunner
    {
        private readonly IExportService MFilesExporter;
        private readonly ExportRequestFactory ExportJobFactory;
        private readonly SquirrelEventHandler AppInitializer;

        public ExportRunner(IExportService mFilesExporter, ExportRequestFactory exportJobFactory, SquirrelEventHandler appInitializer)
        {
            MFilesExporter = mFilesExporter;
            ExportJobFactory = exportJobFactory;
            AppInitializer = appInitializer;
        }

        public int Run(string[] args, Func<ExportOutcome> takeOverPage)
        {
            // Squirrel install and update events are handled before the arguments are parsed.
            AppInitializer.HandleSquirrelEvents();
            ExportRequest exportJob = ExportJobFactory.Create(args);

            // Result blocks until the export finishes, and the outcome becomes the process exit
            // code.
            var return_code = MFilesExporter.Execute(exportJob, takeOverPage);
            // A faulted export throws here as an AggregateException instead of returning a code.
            return (int)return_code.Result.GetExitCode();
        }
    }
}
