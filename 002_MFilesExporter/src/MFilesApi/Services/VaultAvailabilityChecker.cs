using MFilesAPI;
using MFilesApi.Models;

namespace MFilesApi.Services
{
    public class VaultAvailabilityChecker : VaultCheckerBase
    {
        /// <summary>
        /// Creating a vault COM object fails with a COMException when the client is not registered
        /// on this machine, which counts as not installed.
        /// </summary>
        public bool IsVaultAvailable()
        {
            try
            {
                // check if M-Files is installed
                new VaultClass();
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }
    }
}
