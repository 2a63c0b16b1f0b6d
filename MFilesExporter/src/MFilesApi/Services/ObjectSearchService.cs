/*
 * Searches a vault for object versions, either in one search over all classes or in one search per
 * given class, and streams the results lazily to the caller. Every search builds its conditions
 * through the injected factory, runs SearchForObjectsByConditionsEx with the same flags, maps the
 * raw results through ObjectResultMapper and orders them by object id. A non-default SearchType
 * selects segmented paging over object-id ranges, and the default selects a single search with a
 * very large result cap. CountObjects builds the same class conditions but asks the server for
 * counts instead of results.
 */
using MFilesAPI;
using System.Collections.Generic;
using System.Linq;
using MFilesApi.Models;
using MFilesApi.Factories;

namespace MFilesApi.Services
{
    public class ObjectSearchService : ISearchService
    {
        private readonly ISearchConditionFactory _SearchConditionBuilder;
        private readonly ObjectResultMapper _ObjectResultMapper;
        /// <summary>
        /// Set once in the constructor to disable relevancy ranking, then used by every search and
        /// count and copied into each SearchSegment.
        /// </summary>
        private readonly MFSearchFlags _SearchFlags;

        public ObjectSearchService(ISearchConditionFactory searchConditionBuilder, ObjectResultMapper objectResultMapper)
        {
            _SearchConditionBuilder = searchConditionBuilder;
            _ObjectResultMapper = objectResultMapper;
            _SearchFlags = MFSearchFlags.MFSearchFlagDisableRelevancyRanking;
        }

        private IEnumerable<IObjectVersionInfo> UseConditions(IVaultContext vault, SearchSegment segment)
        {
            // This evaluates to 1073741823 + 3 = 1073741826 as the result cap for the single
            // search.
            var maxResults = (int.MaxValue / 2) + 3;
            var conditions = _SearchConditionBuilder.CreateSearchConditions(segment.GetClassId(), segment.GetDeletedFilter(), segment.GetSearchMode());
            var result = vault.Vault.ObjectSearchOperations.SearchForObjectsByConditionsEx(conditions, _SearchFlags, false, maxResults, 3600);
            // ToArray holds all mapped results in memory first, and OrderBy is deferred, so the
            // sort by object id runs when the caller enumerates.
            return _ObjectResultMapper.Create(vault.Vault, result).ToArray().OrderBy(o => { return o.ToObjectVer().Id; });
        }

        /// <summary>
        /// This is an iterator, so no search runs until enumeration starts, and only one segment's
        /// results are held at a time.
        /// </summary>
        private IEnumerable<IObjectVersionInfo> UseSegmentation(IVaultContext vault, SearchSegment segment)
        {
            int segmentSize = segment.SegmentSize;
            int segmentIndex = 0;
            do
            {
                // The conditions are rebuilt on every pass, so each segment carries only its own
                // id-range condition and ranges never pile up.
                var conditions = _SearchConditionBuilder.CreateSearchConditions(segment.GetClassId(), segment.GetDeletedFilter(), segment.GetSearchMode());
                conditions.Add(-1, _SearchConditionBuilder.CreateObjectIdCondition(segmentSize, segmentIndex));
                var result = vault.Vault.ObjectSearchOperations.SearchForObjectsByConditionsEx(conditions, _SearchFlags, false, 0, 0);
                foreach (var res in _ObjectResultMapper.Create(vault.Vault, result).ToArray().OrderBy(o => o.ToObjectVer().Id))
                {
                    yield return res;
                }
                // A do-while loop means segment 0 is always searched. With segmentSize 1000, index
                // becomes 1 here, and the loop then repeats only if the probe for (1000, 1) finds
                // any object.
                segmentIndex++;
            }
            while (CountIsBigger(segmentIndex, segmentSize));

            bool CountIsBigger(int offset, int size)
            {
                var lastSearchConditions = _SearchConditionBuilder.CreateSearchConditions(segment.GetClassId(), segment.GetDeletedFilter(), segment.GetSearchMode());
                lastSearchConditions.Add(-1, _SearchConditionBuilder.CreateMinimumObjectIdCondition(size, offset));
                // A result cap of 1 makes the probe a pure existence check: Count > 0 is true once
                // a single match is found.
                return vault.Vault.ObjectSearchOperations.SearchForObjectsByConditionsEx(lastSearchConditions, _SearchFlags, false, 1, 0).Count > 0;
            }
        }

        /// <summary>
        /// Also an iterator. With no class ids it runs one search with class -1 and
        /// ObjectSearchMode.All. Otherwise it runs one Equality search per id, in array order, so a
        /// repeated id yields its objects twice.
        /// </summary>
        public IEnumerable<IObjectVersionInfo> SearchObjects(IVaultContext vault, int[] classIds, DeletedFilterMode searchDeleted, SearchType searchType, int segmentSize)
        {
            if (classIds == null || classIds.Length == 0)
            {
                var segment = new SearchSegment(-1, searchDeleted, ObjectSearchMode.All, _SearchFlags, segmentSize);
                foreach (IObjectVersionInfo res in Search(vault, segment))
                    yield return res;
                yield break;
            }

            else
            {

                int[] classes = classIds;
                foreach (int classId in classes)
                {
                    var segment = new SearchSegment(classId, searchDeleted, ObjectSearchMode.Equality, _SearchFlags, segmentSize);
                    foreach (IObjectVersionInfo res in Search(vault, segment)) yield return res;
                    // don't yield break!
                }
            }

            // The local function captures searchType, so any value other than the default selects
            // segmentation for every segment.
            IEnumerable<IObjectVersionInfo> Search(IVaultContext searchVault, SearchSegment searchSegment)
            {
                if (searchType != default(SearchType))
                {
                    return UseSegmentation(searchVault, searchSegment);
                }
                return UseConditions(searchVault, searchSegment);
            }
        }
        
        private int GetObjectCount(Vault vault, int classId, DeletedFilterMode searchDeleted, ObjectSearchMode searchMode, MFSearchFlags searchFlags)
        {
            var conditions = _SearchConditionBuilder.CreateSearchConditions(classId, searchDeleted, searchMode);
            return vault.ObjectSearchOperations.GetObjectCountInSearch(conditions, searchFlags);
        }

        public int CountObjects(IVaultContext vault, int[] classIds, DeletedFilterMode searchDeleted)
        {
            if (classIds == null || classIds.Length == 0)
            {
                return this.GetObjectCount(vault.Vault, -1, searchDeleted, ObjectSearchMode.All, _SearchFlags);
            }

            // Per-class counts are summed, so duplicate ids count twice; Enumerable.Sum on int
            // throws OverflowException if the total exceeds int.MaxValue.
            return classIds.Select(c => this.GetObjectCount(vault.Vault, c, searchDeleted, ObjectSearchMode.Equality, _SearchFlags)).Sum();
        }

        /// <summary>
        /// Bundles the parameters of one search. Everything except SegmentSize is fixed at
        /// construction.
        /// </summary>
        public class SearchSegment
        {
            private readonly int _ClassId;
            private readonly DeletedFilterMode _DeletedFilter;
            private readonly ObjectSearchMode _SearchMode;
            private readonly MFSearchFlags _SearchFlags;

            public SearchSegment(int classId, DeletedFilterMode deletedFilter, ObjectSearchMode searchMode, MFSearchFlags searchFlags, int segmentSize)
            {
                _ClassId = classId;
                _DeletedFilter = deletedFilter;
                _SearchMode = searchMode;
                _SearchFlags = searchFlags;
                SegmentSize = segmentSize;
            }

            public int SegmentSize { get; set; }

            public int GetClassId()
            {
                return _ClassId;
            }

            public DeletedFilterMode GetDeletedFilter()
            {
                return _DeletedFilter;
            }

            public ObjectSearchMode GetSearchMode()
            {
                return _SearchMode;
            }

            public MFSearchFlags GetSearchFlags()
            {
                return _SearchFlags;
            }
        }
    }
}
