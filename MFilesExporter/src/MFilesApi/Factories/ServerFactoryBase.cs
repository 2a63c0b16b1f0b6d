/*
 * Declares an abstract factory base class that has no members of its own.
 */
namespace MFilesApi.Factories
{
    public abstract class ServerFactoryBase
    {
    }
}
