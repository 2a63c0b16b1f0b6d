using MFilesApi.Models;

using MFilesExporter.Models;

namespace MFilesApi.Factories
{
    /// <summary>
    /// Builds export models from a vault selection.
    /// </summary>
    public interface IExportFactory
    {
        /// <summary>Creates an export of the selected objects of a vault.</summary>
        ExportModel CreateExport(VaultConnection connection, ObjectSelection selection, ExportFilter filter, ExportSettings settings, string destinationPath, ProgressReporter progressReporter);
    }
}
