/*
 * A wizard page tagged with the WizardStep it stands for.
 */
namespace MFilesExporter.ViewModels.Wizard
{
    public interface IWizardItemViewModel
    {
        WizardStep ItemType { get; set; }
    }
}
