using Serilog;
using Serilog.Events;

namespace MFilesExporter
{
    public static class LoggerFactory
    {
        public static ILogger CreateFileLogger(string filePath)
        {
            // Verbose is the lowest level, so every event written to this logger reaches the file.
            var logger = new LoggerConfiguration()
                .WriteTo.File(filePath, restrictedToMinimumLevel: LogEventLevel.Verbose)
                .CreateLogger();

            return logger;
        }
    }
}
