/*
 * Reads a server's object types as class-value pairs for a connection.
 */
using MFilesApi.Models;

namespace MFilesApi.Services
{
    public interface IVaultInfoService
    {
        ClassValuePair[] GetObjectTypes(MFilesConnection connection);
    }
}
