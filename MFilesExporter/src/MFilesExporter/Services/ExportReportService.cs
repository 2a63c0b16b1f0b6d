/*
 * Runs at startup to check the application's requirements. When any are missing, it logs them as a
 * warning and shows them to the user. It awaits an OK-type confirmation, so the task completes
 * only after someone answers the request. With ConfirmationGate, that answer is a call to Respond.
 */
using MFilesExporter.Models;
using Serilog;
using System;
using System.Text;
using System.Threading.Tasks;

namespace MFilesExporter.Services
{
    internal class ExportReportService : IStartupTask
    {
        private readonly IRecordProvider _requirementChecker;
        private readonly IConfirmationService _confirmationService;
        private readonly ILogger _logger;

        public ExportReportService(IRecordProvider requirementChecker, IConfirmationService confirmationService, ILogger logger)
        {
            _requirementChecker = requirementChecker;
            _confirmationService = confirmationService;
            _logger = logger;
        }
        private string FormatRequirement(MissingRequirement requirement)
        {
            return requirement.Name + " : " + requirement.Message;
        }

        /// <summary>
        /// Each missing requirement becomes "Name : Message" followed by a blank line. An empty
        /// list gives an empty string.
        /// </summary>
        private string FormatMissingRequirements(RequirementCheckResult result)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var record in result.MissingRequirements)
            {
                stringBuilder.AppendLine(FormatRequirement(record));
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }
        public async Task RunAsync()
        {
            var results = await _requirementChecker.CheckRequirements();
            // When the requirements are satisfied, the method returns without logging or
            // prompting.
            if (results.IsSatisfied)
            {
                return;
            }
            var missingRequirements = FormatMissingRequirements(results);
            // The resource text is a prefix, with the formatted list appended directly after it.
            _logger.Warning(Resources.StringResources.Get(1272) + missingRequirements);
            // The boolean answer is discarded; waiting for it only keeps the task pending until
            // the request is dismissed.
            await _confirmationService.RequestConfirmation(new ConfirmationRequest(missingRequirements, ConfirmationType.Ok));
        }
    }
}
