/*
 * Builds the progress diagram's state, making a fresh named item for each step name. The current
 * item is picked by using the wizard step's numeric value as an index, so a step of value 1
 * selects "Vault" and a value outside 0 to 5 throws.
 */
using System.Linq;
using MFilesApi.Models;
using MFilesExporter.Models;
using MFilesExporter.ViewModels.Wizard;

namespace MFilesExporter.Factories
{
    /// <summary>
    /// The wizard's steps, in order, for the progress diagram.
    /// </summary>
    internal class ItemFactory
    {
        private static readonly string[] StepNames = { "Connection", "Vault", "Versions", "Classes", "Files", "Folders" };

        public ExportProgressState CreateProgressState(WizardStep step)
        {
            var items = StepNames.Select(name => new NamedItem { Name = name }).ToArray();
            return new ExportProgressState(items, items[(int)step]);
        }
    }
}
