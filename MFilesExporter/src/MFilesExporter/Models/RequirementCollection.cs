/*
 * Holds LicenseRequirement entries in a settable array that starts empty instead of null.
 */
namespace MFilesExporter.Models
{
    internal class RequirementCollection
    {
        public LicenseRequirement[] Requirements { get; set; }

        public RequirementCollection()
        {
            Requirements = new LicenseRequirement[0];
        }
    }
}
