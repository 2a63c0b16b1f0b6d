/*
 * Export result codes and operation codes; the numeric values are explicit and not consecutive.
 */
namespace MFilesExporter.Models
{
    public enum ExportOutcome
    {
        Error = 0,
        Success = 1,
        CsvOnly = 3,
    }

    public enum ExportOperation
    {
        Export = 2,
    }
}
