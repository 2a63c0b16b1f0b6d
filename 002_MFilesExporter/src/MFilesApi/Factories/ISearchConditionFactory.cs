using MFilesAPI;

namespace MFilesApi.Factories
{
    /// <summary>
    /// Which objects a search keeps by their deleted flag: All, User (not deleted) or Document
    /// (deleted).
    /// </summary>
    public enum IStatusMode
    {
        All,
        User,
        Document
    }

    /// <summary>
    /// Equality keeps the objects of one class; All keeps every object except those of the class
    /// given, so class -1 keeps all.
    /// </summary>
    public enum IConditionMode
    {
        Equality,
        All
    }

    public interface ISearchConditionFactory
    {
        SearchConditions CreateSearchConditions(int c, IStatusMode e, IConditionMode f);
        SearchCondition CreateObjectIdCondition(int c, int e);
        SearchCondition ChangeSet(int c, int e);
    }
}
