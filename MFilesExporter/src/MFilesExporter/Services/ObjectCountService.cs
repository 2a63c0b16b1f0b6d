/*
 * Counts a vault's objects of the given classes by passing the class IDs and a deleted-items
 * filter mode to the injected search service.
 */
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Counts the deleted or the not deleted objects of classes.
    /// </summary>
    internal class ObjectCountService
    {
        private readonly ISearchService searchService;

        public ObjectCountService(ISearchService searchService)
        {
            this.searchService = searchService;
        }

        public int Count(IVaultContext vault, int[] classIds, CountKind countKind, ObjectTypeFilter[] objectTypeFilters)
        {
            // CountKind.Deleted selects DeletedFilterMode.Document; every other kind selects
            // DeletedFilterMode.User.
            return searchService.CountObjects(vault, classIds, countKind == CountKind.Deleted ? DeletedFilterMode.Document : DeletedFilterMode.User);
        }
    }
}
