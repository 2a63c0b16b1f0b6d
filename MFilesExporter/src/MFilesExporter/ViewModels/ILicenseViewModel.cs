/*
 * Contract for a license dialog: an editable name and key, read-only license text and version
 * details, and validity state with a nullable expiry. It also carries download progress flags and
 * commands for confirming, cancelling and downloading a license.
 */
using System;

namespace MFilesExporter.ViewModels
{
    public interface ILicenseViewModel
    {
        string Name { get; set; }
        string LicenseKey { get; set; }
        string License { get; }
        bool IsVisible { get; }
        string CurrentVersion { get; }
        DateTime ReleaseDate { get; }
        Models.ValidationResult State { get; }
        DateTime? ValidUntil { get; }
        bool CanDownloadLicense { get; }
        bool IsDownloadingLicense { get; }
        bool IsLicenseKeyFormatValid { get; }

        System.Windows.Input.ICommand OkCommand { get; }
        System.Windows.Input.ICommand CancelCommand { get; }
        System.Windows.Input.ICommand DownloadLicenseCommand { get; }
    }
}
