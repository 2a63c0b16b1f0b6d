/*
 * Handles an unexpected exception in two steps: it is first written to the Serilog logger at error
 * level, then its message is handed to the confirmation service as a prompt with only an OK
 * button.
 */
using System;
using MFilesExporter.Models;
using Serilog;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Logs an unhandled exception and shows it to the user.
    /// </summary>
    internal class ErrorReporter
    {
        private readonly ILogger logger;
        private readonly IConfirmationService confirmationService;

        public ErrorReporter(ILogger logger, IConfirmationService confirmationService)
        {
            this.logger = logger;
            this.confirmationService = confirmationService;
        }

        public void Report(Exception exception)
        {
            logger.Error(exception, "Unhandled exception");
            // The discard leaves the prompt's task unawaited, so Report returns before the user
            // answers; a null exception gives a prompt with a null message.
            _ = confirmationService.RequestConfirmation(new ConfirmationRequest(exception?.Message, ConfirmationType.Ok));
        }
    }
}
