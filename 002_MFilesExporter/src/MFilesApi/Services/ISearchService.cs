using DeletedFilterMode = MFilesApi.Factories.IStatusMode;
using ObjectInfo = MFilesApi.Models.IObjectVersionInfo;
using VaultHolder = MFilesApi.Models.IVaultContext;
using MFilesApi.Factories;
using MFilesApi.Models;
using System.Collections.Generic;

namespace MFilesApi.Services
{
    /// <summary>
    /// Handles M-Files search operations.
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Returns one page of objects matching the property definitions; the index selects the
        /// page.
        /// </summary>
        IEnumerable<ObjectInfo> SearchObjects(VaultHolder vault, int[] propertyDefinitionIds, DeletedFilterMode deletedFilter, SearchType searchType, int index);
        /// <summary>
        /// Counts the matching objects using the same property and deleted filters as the search.
        /// </summary>
        int CountObjects(VaultHolder vault, int[] propertyDefinitionIds, DeletedFilterMode deletedFilter);
    }
}
