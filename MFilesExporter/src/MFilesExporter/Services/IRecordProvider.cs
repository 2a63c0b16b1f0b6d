using System.Threading.Tasks;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Checks what the program needs on this machine.
    /// </summary>
    internal interface IRecordProvider
    {
        Task<RequirementCheckResult> CheckRequirements();
    }
}
