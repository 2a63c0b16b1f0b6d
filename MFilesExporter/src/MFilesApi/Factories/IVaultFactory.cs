/*
 * Declares how a vault session is opened from a connection and how a server's vaults are listed.
 */
using System.Collections.Generic;
using MFilesAPI;
using MFilesApi.Models;

namespace MFilesApi.Factories
{
    public interface IVaultFactory
    {
        VaultHolder CreateSession(VaultConnection connection);
        IEnumerable<VaultOnServer> ListVaults(MFilesConnection connection);
    }
}
