// Stand-in for the vault server's client API (MFilesAPI): search conditions, expressions, typed
// values and lookups, and how a condition is evaluated on an object's latest version.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace MFilesAPI
{
    public class SearchConditions
    {
        private readonly List<SearchCondition> items = new List<SearchCondition>();

        internal SearchConditions()
        {
        }

        /// <summary>
        /// Index -1 appends; any other index inserts there, clamped to the range 0..Count.
        /// </summary>
        public void Add(int Index, SearchCondition Item)
        {
            if (Item == null)
            {
                throw new ArgumentNullException(nameof(Item));
            }
            if (Index == -1)
            {
                items.Add(Item);
                return;
            }
            items.Insert(Math.Max(0, Math.Min(Index, items.Count)), Item);
        }

        internal bool Matches(ObjectData obj, VersionData version)
        {
            return items.TrueForAll(c => c.Matches(obj, version));
        }
    }

    public class SearchConditionsClass : SearchConditions
    {
        public SearchConditionsClass()
        {
        }
    }

    public class SearchCondition
    {
        internal SearchCondition()
        {
        }

        public MFConditionType ConditionType { get; set; }

        public Expression Expression { get; set; }

        public TypedValue TypedValue { get; set; }

        internal bool Matches(ObjectData obj, VersionData version)
        {
            if (Expression == null || TypedValue == null)
            {
                throw new COMException("A search condition has no expression or no value.");
            }
            long left = Expression.Evaluate(obj, version);
            long right = TypedValue.ToNumber(Expression.ExpectedType);
            switch (ConditionType)
            {
                case MFConditionType.MFConditionTypeEqual:
                    return left == right;
                case MFConditionType.MFConditionTypeNotEqual:
                    return left != right;
                case MFConditionType.MFConditionTypeGreaterThanOrEqual:
                    return left >= right;
                // Other condition types throw here, whereas the M-Files API also evaluates
                // comparisons such as less-than.
                default:
                    throw new NotSupportedException("Unsupported condition type: " + ConditionType);
            }
        }
    }

    public class SearchConditionClass : SearchCondition
    {
        public SearchConditionClass()
        {
        }
    }

    /// <summary>
    /// The left side of a condition: the object's class (property 100), its deleted status, its ID,
    /// or its ID segment (ID divided by the segment size).
    /// </summary>
    public class Expression
    {
        private const int ClassProperty = 100;

        private enum Kind
        {
            None,
            Class,
            Deleted,
            ObjectID,
            Segment
        }

        private Kind kind = Kind.None;
        private int segmentSize;

        internal Expression()
        {
        }

        public void SetPropertyValueExpression(int PropertyDef, MFParentChildBehavior PCBehavior, object DataFunctionCall = null)
        {
            // Any other property throws in this stub, whereas M-Files can search on any property
            // definition.
            if (PropertyDef != ClassProperty)
            {
                throw new NotSupportedException("Only property " + ClassProperty + " (class) can be searched, not " + PropertyDef + ".");
            }
            kind = Kind.Class;
        }

        public void SetStatusValueExpression(MFStatusType StatusType, object DataFunctionCall = null)
        {
            switch (StatusType)
            {
                case MFStatusType.MFStatusTypeDeleted:
                    kind = Kind.Deleted;
                    break;
                case MFStatusType.MFStatusTypeObjectID:
                    kind = Kind.ObjectID;
                    break;
                default:
                    // Other status types throw here, whereas M-Files also supports status
                    // expressions such as object type ID or checked-out state.
                    throw new NotSupportedException("Unsupported status type: " + StatusType);
            }
        }

        public void SetObjectIDSegmentExpression(int SegmentSize)
        {
            if (SegmentSize < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(SegmentSize), "The segment size must be at least 1.");
            }
            kind = Kind.Segment;
            segmentSize = SegmentSize;
        }

        internal MFDataType ExpectedType
        {
            get
            {
                switch (kind)
                {
                    case Kind.Class:
                        return MFDataType.MFDatatypeLookup;
                    case Kind.Deleted:
                        return MFDataType.MFDatatypeBoolean;
                    default:
                        return MFDataType.MFDatatypeInteger;
                }
            }
        }

        internal long Evaluate(ObjectData obj, VersionData version)
        {
            switch (kind)
            {
                case Kind.Class:
                    return version.Class;
                case Kind.Deleted:
                    return version.Deleted ? 1 : 0;
                case Kind.ObjectID:
                    return obj.Id;
                case Kind.Segment:
                    return obj.Id / segmentSize;
                default:
                    throw new COMException("A search condition has an expression that was never set.");
            }
        }
    }

    public class ExpressionClass : Expression
    {
        public ExpressionClass()
        {
        }
    }

    public class TypedValue
    {
        internal TypedValue()
        {
        }

        internal MFDataType DataType { get; private set; }

        internal object Value { get; private set; }

        public string DisplayValue
        {
            get { return Convert.ToString(Value, CultureInfo.InvariantCulture) ?? ""; }
        }

        public void SetValue(MFDataType DataType, object Value)
        {
            this.DataType = DataType;
            this.Value = Value;
        }

        /// <summary>
        /// Sets a lookup value; Value becomes the item ID of the lookup.
        /// </summary>
        public void SetValueToLookup(Lookup Lookup)
        {
            if (Lookup == null)
            {
                throw new ArgumentNullException(nameof(Lookup));
            }
            DataType = MFDataType.MFDatatypeLookup;
            Value = Lookup.Item;
        }

        internal long ToNumber(MFDataType expected)
        {
            if (DataType != expected || Value == null)
            {
                throw new COMException("A search condition needs a value of type " + expected + ", not " + DataType + ".");
            }
            if (expected == MFDataType.MFDatatypeBoolean)
            {
                return Convert.ToBoolean(Value, CultureInfo.InvariantCulture) ? 1 : 0;
            }
            return Convert.ToInt64(Value, CultureInfo.InvariantCulture);
        }
    }

    public class TypedValueClass : TypedValue
    {
        public TypedValueClass()
        {
        }
    }

    public class Lookup
    {
        internal Lookup()
        {
        }

        public int Item { get; set; }
    }

    public class LookupClass : Lookup
    {
        public LookupClass()
        {
        }
    }
}
