/*
 * Reports whether the vault client is present by trying to create a VaultClass COM object. It
 * wraps that answer as a requirement check result for start-up.
 */
using System.Threading.Tasks;
using MFilesAPI;
using MFilesApi.Models;
using MFilesExporter.Models;
using MFilesExporter.Services;

namespace MFilesApi.Services
{
    public class VaultAvailabilityChecker : VaultCheckerBase, IRecordProvider
    {
        public bool IsVaultAvailable()
        {
            try
            {
                // check if M-Files is installed
                new VaultClass();
                // Creating the object is the whole probe: only a COMException maps to false, and
                // any other exception propagates.
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// The start-up requirements: the vault client must be installed.
        /// </summary>
        public Task<RequirementCheckResult> CheckRequirements()
        {
            // The task completes immediately. An empty result means the requirement is met;
            // otherwise it carries one VaultClient requirement.
            return Task.FromResult(IsVaultAvailable()
                ? new RequirementCheckResult()
                : new RequirementCheckResult(new MissingRequirement(RequirementKind.VaultClient, "Vault client", "The vault client is not installed on this machine.")));
        }
    }
}
