namespace MFilesExporter.Models
{
    /// <summary>
    /// A filter on one object type; the wizard passes none.
    /// </summary>
    public class ObjectTypeFilter
    {
    }
}
