/*
 * Builds licence portal, purchase and support addresses, looking each setting up again through the
 * settings repository on every call. Licence addresses append query parameters to the portal
 * address, escaping each value with Uri.EscapeDataString, so a key "A B" is sent as "A%20B".
 */
using System;
using MFilesExporter.Services;

namespace MFilesExporter.Factories
{
    internal interface IUrlBuilder
    {
        string CreateLicenseByKey(string parameterName, string licenseKey);
        string GetPolicyUrl();
        string GetReportPolicyUrl();
    }

    internal interface IUrlFactory
    {
        string LicenseRequestWith(string productName, string licenseKey);
    }

    /// <summary>
    /// Builds the licence portal, purchase and support addresses from the settings
    /// LicensePortalUrl, PurchaseUrl and SupportUrl.
    /// </summary>
    internal class UrlBuilder : IUrlBuilder, IUrlFactory
    {
        private readonly ISettingsRepo settings;

        public UrlBuilder(ISettingsRepo settings)
        {
            this.settings = settings;
        }

        private string Setting(string name)
        {
            return settings.GetSetting(name);
        }

        public string CreateLicenseByKey(string parameterName, string licenseKey)
        {
            // The parameter name goes in as given; only the key is escaped, e.g. name "key" and
            // key "A+B" give "?key=A%2BB" after the portal address.
            return $"{Setting("LicensePortalUrl")}?{parameterName}={Uri.EscapeDataString(licenseKey)}";
        }

        public string LicenseRequestWith(string productName, string licenseKey)
        {
            // Both values are escaped, giving the portal address followed by "?product=X&key=Y".
            return $"{Setting("LicensePortalUrl")}?product={Uri.EscapeDataString(productName)}&key={Uri.EscapeDataString(licenseKey)}";
        }

        /// <summary>
        /// The purchase page.
        /// </summary>
        public string GetPolicyUrl()
        {
            return Setting("PurchaseUrl");
        }

        /// <summary>
        /// The support page.
        /// </summary>
        public string GetReportPolicyUrl()
        {
            return Setting("SupportUrl");
        }
    }
}
