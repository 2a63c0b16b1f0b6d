namespace MFilesExporter.ViewModels.Wizard
{
    /// <summary>
    /// The wizard's steps in the order they are shown.
    /// </summary>
    public enum WizardStep
    {
        Connection,
        SelectVault,
        SelectVersions,
        SelectClasses,
        FileExport,
        ExportFolders
    }
}
