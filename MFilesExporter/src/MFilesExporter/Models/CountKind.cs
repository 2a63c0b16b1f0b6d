namespace MFilesExporter.Models
{
    /// <summary>
    /// Which objects of a class are counted.
    /// </summary>
    public enum CountKind
    {
        Deleted,
        NotDeleted
    }
}
