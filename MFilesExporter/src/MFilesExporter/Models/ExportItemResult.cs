namespace MFilesExporter.Models
{
    /// <summary>
    /// What became of one exported entry.
    /// </summary>
    public enum ExportItemResult
    {
        Success,
        Ignored,
        CsvOnly,
        Error
    }
}
