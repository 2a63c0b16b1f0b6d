namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Lets init-only setters compile for .NET Framework, which does not declare this type.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
