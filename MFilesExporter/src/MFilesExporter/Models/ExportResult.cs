/*
 * Holds the totals of a finished export: elapsed time, counts of files and objects, and an entry
 * count kept behind a get and set method pair.
 */
using System;

namespace MFilesExporter.Models
{
    /// <summary>
    /// The report of a finished export.
    /// </summary>
    public class ExportResult
    {
        private int entryCount;

        public TimeSpan Duration { get; set; }
        public int FileCount { get; set; }
        public int ObjectCount { get; set; }

        public int GetEntryCount()
        {
            return entryCount;
        }

        public void SetEntryCount(int value)
        {
            entryCount = value;
        }
    }
}
