namespace MFilesExporter.Models
{
    public class ExportItem2 : ExportRecord
    {
        /// <summary>
        /// Both strings start empty so binding code never sees null.
        /// </summary>
        public ExportItem2()
        {
            Class = string.Empty;
            Title = string.Empty;
        }

        public string Class { get; set; }
        public string Title { get; set; }
    }
}
