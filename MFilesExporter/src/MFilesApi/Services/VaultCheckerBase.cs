/*
 * Declares an abstract base class for vault checkers; it defines no members.
 */
namespace MFilesApi.Services
{
    public abstract class VaultCheckerBase
    {
    }
}
