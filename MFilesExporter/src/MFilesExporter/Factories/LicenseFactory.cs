/*
 * Turns a license response into a License by pairing the parsed license content with the vaults
 * the validator returns for it.
 */
using System.Text;

using MFilesExporter.Models;
using MFilesExporter.Services;

using Newtonsoft.Json;

namespace MFilesExporter.Factories
{
    internal class LicenseFactory : ILicenseFactory
    {
        private readonly LicenseValidator licenseValidator;

        public LicenseFactory(LicenseValidator licenseValidator)
        {
            this.licenseValidator = licenseValidator;
        }

        public License CreateLicense(LicenseResponseModel licenseResponseModel)
        {
            // The bytes are read as UTF-8 JSON; the same raw bytes and the signature go to the
            // validator.
            return new License(JsonConvert.DeserializeObject<DownloadLicenseModel>(Encoding.UTF8.GetString(licenseResponseModel.License)), this.licenseValidator.GetLicensedVaults(licenseResponseModel.License, licenseResponseModel.Signature));
        }
    }
}
