namespace MFilesExporter.Models
{
    /// <summary>
    /// What the program needs on the machine to run.
    /// </summary>
    public enum RequirementKind
    {
        VaultClient
    }
}
