using System.Collections.Generic;
using MFilesApi.Models;

namespace MFilesApi.Services
{
    /// <summary>
    /// Lists the classes of a vault with their properties.
    /// </summary>
    public interface IClassService
    {
        IEnumerable<ClassModel> GetObjectClasses(IVaultContext connection);
    }
}
