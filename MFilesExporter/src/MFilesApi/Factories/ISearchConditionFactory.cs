using MFilesAPI;

namespace MFilesApi.Factories
{
    /// <summary>
    /// Which objects a search keeps by their deleted flag: All, User (not deleted) or Document
    /// (deleted).
    /// </summary>
    public enum DeletedFilterMode
    {
        All,
        User,
        Document
    }

    /// <summary>
    /// Equality keeps the objects of one class; All keeps every object except those of the class
    /// given, so class -1 keeps all.
    /// </summary>
    public enum ObjectSearchMode
    {
        Equality,
        All
    }

    public interface ISearchConditionFactory
    {
        SearchConditions CreateSearchConditions(int classId, DeletedFilterMode deletedFilter, ObjectSearchMode searchMode);
        SearchCondition CreateObjectIdCondition(int segmentSize, int segmentIndex);
        SearchCondition CreateMinimumObjectIdCondition(int segmentSize, int segmentIndex);
    }
}
