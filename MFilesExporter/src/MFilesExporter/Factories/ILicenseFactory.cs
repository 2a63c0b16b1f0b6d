/*
 * Contract for turning a license response into a License object.
 */
using MFilesExporter.Models;

namespace MFilesExporter.Factories
{
    internal interface ILicenseFactory
    {
        License CreateLicense(LicenseResponseModel licenseResponseModel);
    }
}
