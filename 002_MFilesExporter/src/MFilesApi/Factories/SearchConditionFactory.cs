using MFilesAPI;
using System;
using System.Linq;

namespace MFilesApi.Factories;

public class SearchConditionFactory : ISearchConditionFactory
{
    private static SearchCondition NewCondition(MFConditionType c, MFilesAPI.Expression e, MFilesAPI.TypedValue f)
    {
        return new SearchConditionClass
        {
            ConditionType = c,
            Expression = e,
            TypedValue = f
        };
    }

    /// <summary>
    /// The condition matches on the deleted status flag being equal to the given value.
    /// </summary>
    private static SearchCondition CreateDeletedCondition(bool c)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetStatusValueExpression(MFStatusType.MFStatusTypeDeleted);
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValue(MFDataType.MFDatatypeBoolean, c);
        return NewCondition(MFConditionType.MFConditionTypeEqual, expression, typedValue);
    }

    public SearchCondition CreateObjectIdCondition(int c, int e)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetObjectIDSegmentExpression(c);
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValue(MFDataType.MFDatatypeInteger, e);
        return NewCondition(MFConditionType.MFConditionTypeEqual, expression, typedValue);
    }

    /// <summary>
    /// This matches object IDs at or above c times e, so with c = 3 and e = 100 it keeps IDs from
    /// 300 upward. The product is not checked for overflow.
    /// </summary>
    public SearchCondition ChangeSet(int c, int e)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetStatusValueExpression(MFStatusType.MFStatusTypeObjectID);
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValue(MFDataType.MFDatatypeInteger, c * e);
        return NewCondition(MFConditionType.MFConditionTypeGreaterThanOrEqual, expression, typedValue);
    }

    private static SearchCondition ObjectClassEqualityCondition(int c)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        // Property 100 is used for the class comparison in both class conditions.
        expression.SetPropertyValueExpression(100, MFParentChildBehavior.MFParentChildBehaviorNone);
        Lookup item = new LookupClass
        {
            Item = c
        };
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValueToLookup(item);
        return NewCondition(MFConditionType.MFConditionTypeEqual, expression, typedValue);
    }

    private static SearchCondition ObjectClassNotEqualCondition(int c)
    {
        MFilesAPI.Expression expression = new MFilesAPI.ExpressionClass();
        expression.SetPropertyValueExpression(100, MFParentChildBehavior.MFParentChildBehaviorNone);
        Lookup item = new LookupClass
        {
            Item = c
        };
        TypedValue typedValue = new TypedValueClass();
        typedValue.SetValueToLookup(item);
        return NewCondition(MFConditionType.MFConditionTypeNotEqual, expression, typedValue);
    }

    /// <summary>
    /// The condition for property 100 is always added. The deleted filter is added only when the
    /// mode is not All.
    /// </summary>
    public SearchConditions CreateSearchConditions(int c, IStatusMode e, IConditionMode f)
    {
        SearchConditions searchConditions = new SearchConditionsClass();
        if (e != IStatusMode.All)
        {
            bool deleted;
            switch (e)
            {
                // User selects objects that are not deleted and Document selects deleted ones. Any
                // other value besides All throws.
                case IStatusMode.User:
                    deleted = false;
                    break;
                case IStatusMode.Document:
                    deleted = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("extractionClassType");
            }
            // The deleted filter is inserted with index -1 and the class condition with index 0,
            // so the class condition is added after it.
            searchConditions.Add(-1, CreateDeletedCondition(deleted));
        }
        // Equality keeps only objects of class c, and any other mode keeps every object except
        // those of class c.
        searchConditions.Add(0, (f == IConditionMode.Equality) ? ObjectClassEqualityCondition(c) : ObjectClassNotEqualCondition(c));
        return searchConditions;
    }
}
