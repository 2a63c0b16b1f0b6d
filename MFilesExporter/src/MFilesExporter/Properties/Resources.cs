/*
 * Exposes the product name from AppInfo as a compile-time constant.
 */
namespace MFilesExporter.Properties
{
    internal static class Resources
    {
        public const string ProductName = AppInfo.ProductName;
    }
}
