/*
 * Holds one row of the export list as plain settable properties, and the IExportItemViewModel
 * interface exposes a read-only subset of them. No property-change notifications are raised, so a
 * value changed after binding does not reach the view.
 */
using System;
using MFilesExporter.Models;

namespace MFilesExporter.ViewModels
{
    internal class ExportItemViewModel : IExportItemViewModel
    {
        /// <summary>
        /// Kept behind methods rather than a property; it is false until SetExportCancelled(true)
        /// is called.
        /// </summary>
        private bool isExportCancelled;

        public int Number { get; set; }
        public int Id { get; set; }
        public int ObjectId { get; set; }
        public int FileId { get; set; }
        public int Version { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Class { get; set; }
        public DateTime Time { get; set; }
        public string ExportedFile { get; set; }
        public long FileSize { get; set; }
        public ExportItemResult Result { get; set; }
        public string ResultText { get; set; }

        public bool IsExportCancelled()
        {
            return isExportCancelled;
        }

        public void SetExportCancelled(bool value)
        {
            isExportCancelled = value;
        }
    }
}
