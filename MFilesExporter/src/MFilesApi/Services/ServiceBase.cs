/*
 * Declares an abstract service base class with no members, so subclasses inherit nothing.
 */
namespace MFilesApi.Services
{
    public abstract class ServiceBase
    {
    }
}
