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
        /// Returns the objects of the classes (none means all), fetched in one query or in
        /// segments of the given size.
        /// </summary>
        IEnumerable<IObjectVersionInfo> SearchObjects(IVaultContext vault, int[] classIds, DeletedFilterMode deletedFilter, SearchType searchType, int segmentSize);
        /// <summary>
        /// Counts the matching objects using the same class and deleted filters as the search.
        /// </summary>
        int CountObjects(IVaultContext vault, int[] classIds, DeletedFilterMode deletedFilter);
    }
}
