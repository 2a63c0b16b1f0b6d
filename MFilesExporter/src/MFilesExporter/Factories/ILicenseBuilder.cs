/*
 * Contract for building license data from an array of string values.
 */
using MFilesExporter.Models;

namespace MFilesExporter.Factories
{
    internal interface ILicenseBuilder
    {
        LicenseData BuildLicense(string[] values);
    }
}
