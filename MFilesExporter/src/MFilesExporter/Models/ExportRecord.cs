/*
 * Pairs an integer identifier with a time stamp for an export.
 */
using System;

namespace MFilesExporter.Models
{
    public class ExportRecord
    {
        public int Id { get; set; }
        public DateTime Time { get; set; }
    }
}
