/*
 * Export record carrying a class and a title, both starting as empty strings rather than null.
 */
namespace MFilesExporter.Models
{
    public class ExportObjectRecord : ExportRecord
    {
        public ExportObjectRecord()
        {
            Class = string.Empty;
            Title = string.Empty;
        }

        public string Class { get; set; }
        public string Title { get; set; }
    }
}
