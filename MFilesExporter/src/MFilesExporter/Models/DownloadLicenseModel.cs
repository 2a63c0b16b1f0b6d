/*
 * Serializable email, license key and expiration date; the constructor sets both strings to empty
 * instead of null.
 */
using System;

namespace MFilesExporter.Models
{
    [Serializable]
    public class DownloadLicenseModel
    {
        public string Email { get; set; }
        public string LicenseKey { get; set; }
        public DateTime ExpirationDate { get; set; }

        public DownloadLicenseModel()
        {
            Email = string.Empty;
            LicenseKey = string.Empty;
        }
    }
}
