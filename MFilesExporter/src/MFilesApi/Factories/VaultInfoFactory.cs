/*
 * Connects to the server with the export's login and picks the vault by GUID when one is set,
 * otherwise by name. It then logs in to that vault and wraps the logged-in vault in a
 * VaultContext.
 */
using System;
using System.Linq;
using MFilesAPI;
using MFilesApi.Models;

namespace MFilesApi.Factories
{
    public interface IVaultContextFactory
    {
        VaultContext CreateVaultContext(ExportParameters parameters);
    }

    /// <summary>
    /// Logs in to the vault named by GUID or, when no GUID is known, by name.
    /// </summary>
    public class VaultInfoFactory : IVaultContextFactory
    {
        private readonly ServerConnectionFactory serverConnectionFactory;

        public VaultInfoFactory(ServerConnectionFactory serverConnectionFactory)
        {
            this.serverConnectionFactory = serverConnectionFactory;
        }

        public VaultContext CreateVaultContext(ExportParameters parameters)
        {
            var application = serverConnectionFactory.ConnectToServer(parameters.GetLoginArgs());
            var guid = parameters.Vault.GetGuid();
            // GUIDs compare ignoring case, while names compare with ==, which is case-sensitive
            // and ordinal. When nothing matches, the message names the GUID if one is set,
            // otherwise the name.
            var vault = application.GetVaults().Cast<VaultOnServer>()
                .FirstOrDefault(v => guid != null ? string.Equals(v.GUID, guid, StringComparison.OrdinalIgnoreCase) : v.Name == parameters.Vault.Name)
                ?? throw new ArgumentException("Vault not found on the server: " + (guid ?? parameters.Vault.Name));
            return new VaultContext { Vault = vault.LogIn() };
        }
    }
}
