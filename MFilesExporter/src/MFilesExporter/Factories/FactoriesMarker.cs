namespace MFilesExporter.Factories
{
    /// <summary>
    /// Marks this namespace for the dependency module.
    /// </summary>
    public class FactoriesMarker
    {
    }
}
