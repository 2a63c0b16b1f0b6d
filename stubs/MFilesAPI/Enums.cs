// Stand-in for the vault server's client API (MFilesAPI): the enumerations the project uses.
namespace MFilesAPI
{
    public enum MFAuthType
    {
        MFAuthTypeLoggedOnWindowsUser,
        MFAuthTypeSpecificWindowsUser,
        MFAuthTypeSpecificMFilesUser
    }

    public enum MFServerConnection
    {
        MFServerConnectionAuthenticated
    }

    public enum MFConditionType
    {
        MFConditionTypeEqual,
        MFConditionTypeNotEqual,
        MFConditionTypeGreaterThanOrEqual
    }

    public enum MFStatusType
    {
        MFStatusTypeObjectID,
        MFStatusTypeDeleted
    }

    /// <summary>
    /// Only seven members here, numbered 0 to 6 in declaration order; the real MFilesAPI MFDataType
    /// has more types, such as timestamp and multi-line text, with their own numbers, so numeric
    /// values do not match.
    /// </summary>
    public enum MFDataType
    {
        MFDatatypeText,
        MFDatatypeInteger,
        MFDatatypeFloating,
        MFDatatypeDate,
        MFDatatypeBoolean,
        MFDatatypeLookup,
        MFDatatypeMultiSelectLookup
    }

    public enum MFParentChildBehavior
    {
        MFParentChildBehaviorNone
    }

    public enum MFSearchFlags
    {
        MFSearchFlagNone,
        MFSearchFlagDisableRelevancyRanking
    }
}
