namespace MFilesExporter.ViewModels.Wizard
{
    /// <summary>
    /// One step of the wizard.
    /// </summary>
    internal class WizardItemViewModel : IWizardItemViewModel
    {
        public WizardStep ItemType { get; set; }
    }
}
