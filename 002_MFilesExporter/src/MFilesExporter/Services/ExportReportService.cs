using MFilesExporter.Models;
using Serilog;
using System;
using System.Text;
using System.Threading.Tasks;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Startup task that, when requirements are unmet, logs them and shows them to the user in a
    /// single OK dialog.
    /// </summary>
    internal class ExportReportService : IStartupTask
    {
        private readonly IRecordProvider _fileCommandHandler;
        private readonly IConfirmationService _authenticationService;
        private readonly ILogger _logger;

        public ExportReportService(IRecordProvider fileCommandHandler, IConfirmationService authenticationService, ILogger logger)
        {
            _fileCommandHandler = fileCommandHandler;
            _authenticationService = authenticationService;
            _logger = logger;
        }
        private string NotExportedFile(MissingRequirement requirement)
        {
            _ = requirement.Requirement;
            // One line per requirement, e.g. name "Vault" with message "not found" gives "Vault :
            // not found".
            return requirement.Name + " : " + requirement.Message;
        }

        private string GetNotExportedFiles(RequirementCheckResult result)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var record in result.MissingRequirements)
            {
                stringBuilder.AppendLine(NotExportedFile(record));
                // A blank line follows every entry, so the text ends with an empty line.
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }
        public async Task RunAsync()
        {
            var results = await _fileCommandHandler.CheckRequirements();
            if (results.IsSatisfied)
            {
                return;
            }
            var notExportedFiles = GetNotExportedFiles(results);
            _logger.Warning(Resources.StringResources.Get(1272) + notExportedFiles);
            // Waits until the user closes the dialog; the answer is ignored because the request
            // type only offers OK.
            await _authenticationService.RequestConfirmation(new ConfirmationRequest(notExportedFiles, ConfirmationType.Ok));
        }
    }
}
