/*
 * Holds an error message for display, starting empty rather than null.
 */
namespace MFilesExporter.Models
{
    internal class ErrorInfo
    {
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
