using System;
using MFilesApi.Factories;
using MFilesApi.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Tries to log in to a server; a failure comes back as the exception, not thrown.
    /// </summary>
    internal class ConnectionChecker
    {
        private readonly ServerConnectionFactory serverConnectionFactory;

        public ConnectionChecker(ServerConnectionFactory serverConnectionFactory)
        {
            this.serverConnectionFactory = serverConnectionFactory;
        }

        public (bool, Exception) TestConnection(ConnectionDetails connection)
        {
            try
            {
                serverConnectionFactory.ConnectToServer(connection);
                return (true, null);
            }
            catch (Exception ex)
            {
                return (false, ex);
            }
        }
    }
}
