namespace MFilesExporter.Services
{
    /// <summary>
    /// Marks this namespace for the dependency module.
    /// </summary>
    public class ServicesMarker
    {
    }
}
