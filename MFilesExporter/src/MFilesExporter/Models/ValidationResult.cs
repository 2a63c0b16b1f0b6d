namespace MFilesExporter.Models {
    /// <summary>
    /// Valid is 2 and Unknown is 1, so default(ValidationResult) is 0, which matches no name.
    /// </summary>
    public enum ValidationResult
    {

        Unknown = 1,
        Valid = 2
    }
}
