namespace MFilesExporter.Models
{
    /// <summary>
    /// A line of text about the export's progress.
    /// </summary>
    public class ExportMessage : ExportRecord
    {
        public string Text { get; set; }
    }
}
