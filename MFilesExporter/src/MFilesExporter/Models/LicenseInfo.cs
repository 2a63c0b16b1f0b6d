/*
 * Pairs a downloaded license with its validity result, both fixed at construction.
 */
namespace MFilesExporter.Models
{
    public class LicenseInfo(DownloadLicenseModel license, bool isValid)
    {
        public DownloadLicenseModel License { get; } = license;
        public bool IsValid { get; } = isValid;
    }
}
