/*
 * Holds constant product title and name strings for the application.
 */
namespace MFilesExporter
{
    public static class AppInfo
    {
        public const string ProductTitle = "Vault Exporter for M-Files";
        public const string ProductName = "MFilesExporter";
    }
}
