/*
 * Decodes the licence bytes of a portal reply as UTF-8 JSON into a licence model and pairs it with
 * the result of verifying the signature over those same raw bytes. The licence is parsed whatever
 * the verification says, and the caller receives both.
 */
using System.Text;
using MFilesExporter.Models;
using MFilesExporter.Services;
using Newtonsoft.Json;

namespace MFilesExporter.Factories
{
    /// <summary>
    /// Reads the licence from a portal reply and checks its signature.
    /// </summary>
    internal class LicenseResponseMapper : ILicenseResponseMapper
    {
        private readonly ISignatureVerifier signatureVerifier;

        public LicenseResponseMapper(ISignatureVerifier signatureVerifier)
        {
            this.signatureVerifier = signatureVerifier;
        }

        public LicenseInfo MapLicenseResponse(LicenseResponseModel model)
        {
            var license = JsonConvert.DeserializeObject<DownloadLicenseModel>(Encoding.UTF8.GetString(model.License));
            return new LicenseInfo(license, signatureVerifier.Verify(model.License, model.Signature));
        }
    }
}
