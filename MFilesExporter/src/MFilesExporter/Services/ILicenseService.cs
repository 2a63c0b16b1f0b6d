using System.Threading.Tasks;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Downloads the licence of a key from the licence portal.
    /// </summary>
    internal interface ILicenseService
    {
        Task<LicenseResponseModel> FetchLicenseAsync(string licenseKey);
    }

    internal interface ILicenseClient
    {
        Task<LicenseResponseModel> FetchLicense(string licenseKey);
    }
}
