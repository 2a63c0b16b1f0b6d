namespace MFilesExporter.Models {
    /// <summary>
    /// The only named member is 2, so default(ValidationResult) is 0, which matches no name.
    /// </summary>
    public enum ValidationResult
    {

        Valid = 2
    }
}
