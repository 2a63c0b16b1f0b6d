namespace MFilesExporter.Models
{
    /// <summary>
    /// Whether a metadata row's file is exported too.
    /// </summary>
    public enum FileInclusion
    {
        Include,
        Exclude
    }
}
