/*
 * Builds M-Files search conditions for an export query. CreateSearchConditions combines an
 * optional deleted-status filter with a class filter on property definition 100. The object-ID
 * methods produce conditions for splitting a search by object ID. Every condition goes through
 * NewCondition, which pairs an expression (what is compared), a condition type (how it is
 * compared) and a typed value (what it is compared against). Each call creates new API objects, so
 * no state is shared between calls.
 */
using MFilesAPI;
using System;
using System.Linq;

namespace MFilesApi.Factories;

public class SearchConditionFactory : ISearchConditionFactory
{
    private static SearchCondition NewCondition(MFConditionType conditionType, MFilesAPI.Expression expression, MFilesAPI.TypedValue typedValue)
    {
        return new SearchConditionClass
        {
            ConditionType = conditionType,
            Expression = expression,
            TypedValue = typedValue
        };
    }

    /// <summary>
    /// Compares the object's deleted status with the given flag, so true matches only deleted
    /// objects and false only objects that are not deleted.
    /// </summary>
    private static SearchCondition CreateDeletedCondition(bool deleted)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetStatusValueExpression(MFStatusType.MFStatusTypeDeleted);
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValue(MFDataType.MFDatatypeBoolean, deleted);
        return NewCondition(MFConditionType.MFConditionTypeEqual, expression, typedValue);
    }

    /// <summary>
    /// Matches objects whose object ID segment, as computed for segmentSize, equals segmentIndex.
    /// </summary>
    public SearchCondition CreateObjectIdCondition(int segmentSize, int segmentIndex)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetObjectIDSegmentExpression(segmentSize);
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValue(MFDataType.MFDatatypeInteger, segmentIndex);
        return NewCondition(MFConditionType.MFConditionTypeEqual, expression, typedValue);
    }

    /// <summary>
    /// This matches object IDs at or above segmentSize times segmentIndex, so with 100 and 3 it
    /// keeps IDs from 300 upward. The product is not checked for overflow.
    /// </summary>
    public SearchCondition CreateMinimumObjectIdCondition(int segmentSize, int segmentIndex)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetStatusValueExpression(MFStatusType.MFStatusTypeObjectID);
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValue(MFDataType.MFDatatypeInteger, segmentSize * segmentIndex);
        return NewCondition(MFConditionType.MFConditionTypeGreaterThanOrEqual, expression, typedValue);
    }

    private static SearchCondition ObjectClassEqualityCondition(int classId)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetPropertyValueExpression(100, MFParentChildBehavior.MFParentChildBehaviorNone);
        // The class ID is wrapped in a lookup with Item set to classId, and the typed value is
        // filled from that lookup rather than from a plain integer.
        Lookup item = new LookupClass
        {
            Item = classId
        };
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValueToLookup(item);
        return NewCondition(MFConditionType.MFConditionTypeEqual, expression, typedValue);
    }

    /// <summary>
    /// Uses the same expression and lookup as ObjectClassEqualityCondition; only the NotEqual
    /// condition type differs.
    /// </summary>
    private static SearchCondition ObjectClassNotEqualCondition(int classId)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetPropertyValueExpression(100, MFParentChildBehavior.MFParentChildBehaviorNone);
        Lookup item = new LookupClass
        {
            Item = classId
        };
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValueToLookup(item);
        return NewCondition(MFConditionType.MFConditionTypeNotEqual, expression, typedValue);
    }

    /// <summary>
    /// With All, no deleted filter is added. User adds a "not deleted" condition and Document adds
    /// a "deleted" condition. The class condition is added in every mode that does not throw. For
    /// example, classId 5 with User and Equality yields two conditions: not deleted, and property
    /// 100 equal to class 5.
    /// </summary>
    public SearchConditions CreateSearchConditions(int classId, DeletedFilterMode deletedFilter, ObjectSearchMode searchMode)
    {
        SearchConditions searchConditions = new SearchConditionsClass();
        if (deletedFilter != DeletedFilterMode.All)
        {
            bool deleted;
            switch (deletedFilter)
            {
                case DeletedFilterMode.User:
                    deleted = false;
                    break;
                case DeletedFilterMode.Document:
                    deleted = true;
                    break;
                // Any other enum value, including an integer cast to the enum, throws
                // ArgumentOutOfRangeException before any condition is added.
                default:
                    throw new ArgumentOutOfRangeException(nameof(deletedFilter));
            }
            searchConditions.Add(-1, CreateDeletedCondition(deleted));
        }
        // Equality keeps only objects of the class, and any other mode keeps every object except
        // those of the class.
        searchConditions.Add(0, (searchMode == ObjectSearchMode.Equality) ? ObjectClassEqualityCondition(classId) : ObjectClassNotEqualCondition(classId));
        return searchConditions;
    }
}
