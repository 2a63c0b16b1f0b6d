/*
 * Mapper contracts: one turns a license response model into license info, and the other turns
 * connection details into export parameters through the local type aliases.
 */
using VaultConnection = MFilesApi.Models.ExportParameters;
using VaultConnectionSettings = MFilesApi.Models.ConnectionDetails;
using MFilesApi.Models;
using MFilesExporter.Models;

namespace MFilesExporter.Factories
{
    internal interface ILicenseResponseMapper
    {
        LicenseInfo MapLicenseResponse(LicenseResponseModel model);
    }

    public interface IVcsModelMapper
    {
        VaultConnection MapVcsModel(VaultConnectionSettings model);
    }
}
