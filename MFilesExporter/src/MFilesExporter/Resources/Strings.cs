namespace MFilesExporter.Resources
{
    /// <summary>
    /// Texts of the export screen.
    /// </summary>
    internal static class Strings
    {
        public const string ExportPage_CompleteText = "Export completed.";
        public const string ExportPage_CancelText = "Export cancelled.";
        public const string ExportPage_CancellingText = "Cancelling...";
    }
}
