/*
 * Records unmet requirements, each with a kind, a name and a replaceable message, and gathers them
 * into a read-only check result.
 */
using System.Collections.ObjectModel;

namespace MFilesExporter.Models
{
    public class MissingRequirement {

        public RequirementKind Requirement { get; }
        public string Name { get; }
        public string Message { get; set; }
        public MissingRequirement(RequirementKind requirement, string name, string message)
        {
            this.Requirement = requirement;
            this.Name = name;
            this.Message = message;
        }
    }

    public class RequirementCheckResult
    {
        public bool IsSatisfied { get; }

        public ReadOnlyCollection<MissingRequirement> MissingRequirements { get; }
        /// <summary>
        /// With no arguments, params passes an empty array, so IsSatisfied is true; one item makes
        /// it false, and an explicit null array makes the ReadOnlyCollection constructor throw.
        /// </summary>
        public RequirementCheckResult(params MissingRequirement[] missingRequirements)
        {
            MissingRequirements = new ReadOnlyCollection<MissingRequirement>(missingRequirements);
            IsSatisfied = MissingRequirements.Count == 0;
        }
    }
}
