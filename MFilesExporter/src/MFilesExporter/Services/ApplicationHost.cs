/*
 * Hooks error reporting and exit logging onto the WPF application and its AppDomain, logs a
 * startup line, then starts the update check and the startup task without waiting for either.
 * Unhandled exceptions from the UI dispatcher and from the AppDomain both reach the same
 * ErrorReporter, through two HandleException overloads. Each call to Initialize subscribes all
 * three handlers again.
 */
using Serilog;
using System;
using System.Windows;

namespace MFilesExporter.Services
{
    internal class ApplicationHost : ApplicationHostBase
    {
        private readonly ILogger _logger;
        private readonly ErrorReporter _errorReporter;
        private readonly IAppUpdater _updater;
        private readonly IStartupTask _notification;
        private readonly IAppInfo _appInfo;
        public ApplicationHost(ILogger logger, ErrorReporter errorReporter, IAppUpdater updater, IStartupTask notification, IAppInfo appInfo)
        {
            _logger = logger;
            _errorReporter = errorReporter;
            _updater = updater;
            _notification = notification;
            _appInfo = appInfo;
        }

        private string ConnectionAttemptFailedText()
        {
            // The resource text is formatted with the application version as argument {0} and the
            // current time as argument {1}.
            return string.Format(Resources.StringResources.Get(428), _appInfo.GetVersion(), _appInfo.GetCurrentTime());
        }

        public void Initialize(App app, AppDomain appDomain)
        {
            ConfigureErrorHandling(app, appDomain);
            appDomain.ProcessExit += AppDomain_ProcessExit;
            // The logged message is the literal "Br" followed by the formatted text.
            _logger.Information("Br"+ConnectionAttemptFailedText());

            // Neither task is awaited. Each continuation reads t.Exception, so a fault counts as
            // observed and is not raised later as an unobserved task exception; the exception
            // itself is then dropped.
            _updater.CheckForUpdates().ContinueWith((t) =>
            {
                var ex = t.Exception;
            });
            _notification.RunAsync().ContinueWith((t) =>
            {
                var ex = t.Exception;
            });
        }

        private void ConfigureErrorHandling(App app, AppDomain appDomain)
        {
            // The dispatcher handler never sets e.Handled, so after the report the exception goes
            // on to WPF's default handling.
            app.DispatcherUnhandledException += OnDispatcherUnhandledException;
            appDomain.UnhandledException += OnUnhandledException;
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException(_errorReporter, e);
        }

        private void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            HandleException(_errorReporter, e);
        }

        private void HandleException(ErrorReporter errorReporter, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is not always an Exception; when it is not, the as cast passes null
            // to Report.
            errorReporter.Report(e.ExceptionObject as Exception);
        }
        private void HandleException(ErrorReporter errorReporter, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            errorReporter.Report(e.Exception);
        }

        private void AppDomain_ProcessExit(object sender, EventArgs e)
        {
            // Only a fixed message is logged on process exit.
            _logger.Information("AnExport");
        }
    }
}
