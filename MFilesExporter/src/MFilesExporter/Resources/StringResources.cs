namespace MFilesExporter.Resources
{
    /// <summary>
    /// The program's hidden texts are not shipped; each reads as a placeholder naming its id.
    /// </summary>
    internal static class StringResources
    {
        public static string Get(int id)
        {
            return $"[string {id}]";
        }
    }
}
