using System;
using MFilesExporter.Models;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// One row of the export screen's list.
    /// </summary>
    public interface IExportItemViewModel
    {
        int Number { get; }
        string Class { get; }
        string Name { get; }
        string ExportedFile { get; }
        DateTime Time { get; }
        ExportItemResult Result { get; }
        string ResultText { get; }
    }
}
