/*
 * Declares an abstract class with no members of its own.
 */
namespace MFilesExporter.Services
{
    internal abstract class FormatterBase
    {
    }
}
