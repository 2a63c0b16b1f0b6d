namespace MFilesApi.Services
{
    /// <summary>
    /// Marks this namespace for the dependency modules.
    /// </summary>
    public class ServiceMarker
    {
    }
}
