/*
 * Contract that turns vault search results, or a single object version, into VaultObject models,
 * given the source Vault.
 */
using MFilesAPI;
using MFilesApi.Models;
using System.Collections.Generic;

namespace MFilesApi.Factories
{
    public interface IObjectMapper
    {
        IEnumerable<VaultObject> MapSearchResults(Vault vault, ObjectSearchResults searchResults);
        VaultObject MapObjectVersion(Vault vault, ObjectVersion objectVersion);
    }
}
