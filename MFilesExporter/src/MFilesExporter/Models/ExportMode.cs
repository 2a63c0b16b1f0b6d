/*
 * Export modes; the single Export member has the explicit value 2.
 */
namespace MFilesExporter.Models
{
    public enum ExportMode
    {
        Export = 2
    }
}
