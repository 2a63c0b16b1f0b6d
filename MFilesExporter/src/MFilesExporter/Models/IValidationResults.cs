namespace MFilesExporter.Models
{
    /// <summary>
    /// The errors a validation found; none means valid.
    /// </summary>
    internal interface IValidationResults
    {
        ErrorInfo[] Errors();
    }
}
