/*
 * Opens a server connection with the given details and turns each vault it reports into a
 * VaultItem holding the vault's name and GUID. It also formats the current local time as an export
 * timestamp.
 */
using System;
using System.Linq;
using MFilesAPI;
using MFilesApi.Factories;
using MFilesApi.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Lists the vaults of a server.
    /// </summary>
    internal class VaultService
    {
        private readonly ServerConnectionFactory serverConnectionFactory;

        public VaultService(ServerConnectionFactory serverConnectionFactory)
        {
            this.serverConnectionFactory = serverConnectionFactory;
        }

        public VaultItem[] ListFromConnectionInfo(ConnectionDetails connection)
        {
            // A new connection is made on each call; Cast is needed because the vault collection
            // enumerates only as object.
            return serverConnectionFactory.ConnectToServer(connection).GetVaults().Cast<VaultOnServer>().Select(v =>
            {
                var item = new VaultItem { Name = v.Name };
                item.SetGuid(v.GUID);
                return item;
            }).ToArray();
        }

        public string GetExportTimestamp()
        {
            // Local time is used, and the pattern contains no colons, so the stamp can go into a
            // folder name.
            return DateTime.Now.ToString("yyyy-MM-dd HHmmss");
        }
    }
}
