using System;
using System.Linq;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using Serilog;
using Serilog.Events;

namespace MFilesExporter
{
    internal class LoggerFactory
    {
        private readonly ExportRequestFactory requestFactory;
        private ExportSettings settings = new ExportSettings();

        public LoggerFactory(ExportRequestFactory requestFactory)
        {
            this.requestFactory = requestFactory;
        }

        public static ILogger CreateFileLogger(string filePath)
        {
            // Verbose is the lowest level, so every event written to this logger reaches the file.
            var logger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .WriteTo.File(filePath, restrictedToMinimumLevel: LogEventLevel.Verbose)
                .CreateLogger();

            return logger;
        }

        /// <summary>
        /// Takes the log path and level from the process command line, whose first item is the
        /// program itself; arguments that cannot be read leave no log file.
        /// </summary>
        public LoggerFactory Create(string[] commandLine)
        {
            try
            {
                settings = requestFactory.Parse(commandLine.Skip(1).ToArray());
            }
            catch (Exception)
            {
            }
            return this;
        }

        /// <summary>
        /// Logs to the file at LogPath from MinimumLogLevel up; no path, or Silent, logs nothing.
        /// </summary>
        public LoggerConfiguration CreateLoggerConfiguration()
        {
            var configuration = new LoggerConfiguration().MinimumLevel.Verbose();
            if (!string.IsNullOrEmpty(settings.LogPath) && settings.MinimumLogLevel != LogLevel.Silent)
            {
                var level = settings.MinimumLogLevel == LogLevel.Error ? LogEventLevel.Error
                    : settings.MinimumLogLevel == LogLevel.Info ? LogEventLevel.Information
                    : LogEventLevel.Verbose;
                configuration.WriteTo.File(settings.LogPath, restrictedToMinimumLevel: level);
            }
            return configuration;
        }
    }
}
