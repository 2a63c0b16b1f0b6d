using System.ComponentModel;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Holds the program's licence and whether the licence view is shown.
    /// </summary>
    internal interface ILicensePresenter : INotifyPropertyChanged
    {
        ProductLicense LicenseModel { get; }
        bool IsLicenseVisible { get; set; }
        ProductLicense CreateLicense(string licenseKey, string email);
        void ApplyLicense(string licenseKey);
    }
}
