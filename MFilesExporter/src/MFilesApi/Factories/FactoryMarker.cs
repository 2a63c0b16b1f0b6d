namespace MFilesApi.Factories
{
    /// <summary>
    /// Marks this namespace for the dependency modules.
    /// </summary>
    public class FactoryMarker
    {
    }
}
