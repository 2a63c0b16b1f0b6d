// Stand-in for the vault server's client API (MFilesAPI): the server application, which connects
// to a server of the data file, and the vaults listed on it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MFilesAPI
{
    public class MFilesServerApplication
    {
        private ServerData server;

        public MFServerConnection Connect(MFAuthType AuthType, object UserName, object Password, object Domain,
            object ProtocolSequence, object NetworkAddress, object Endpoint, string LocalComputerName,
            bool AllowAnonymousConnection)
        {
            server = null;
            RootData root = DataFile.Load();
            string address = AsString(NetworkAddress);
            if (string.IsNullOrEmpty(address))
            {
                address = "localhost";
            }

            ServerData found = root.Servers.FirstOrDefault(s => string.Equals(s.Address, address, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                throw new COMException("Cannot connect to the server '" + address + "'.");
            }

            // Only M-Files user logins are checked. Other authentication types connect without any
            // check, and the domain, protocol and endpoint are ignored, whereas M-Files
            // authenticates every login type.
            if (AuthType == MFAuthType.MFAuthTypeSpecificMFilesUser)
            {
                string name = AsString(UserName);
                string password = AsString(Password) ?? "";
                bool known = found.Users.Any(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(u.Password ?? "", password, StringComparison.Ordinal));
                if (!known)
                {
                    throw new COMException("Login failed for the user '" + name + "'.");
                }
            }

            server = found;
            return MFServerConnection.MFServerConnectionAuthenticated;
        }

        public VaultsOnServer GetVaults()
        {
            if (server == null)
            {
                throw new COMException("Not connected to a server.");
            }
            return new VaultsOnServer(server.Vaults.Select(v => new VaultOnServer(v)));
        }

        private static string AsString(object value)
        {
            if (value == null || value is Missing)
            {
                return null;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class VaultOnServer
    {
        private readonly VaultData data;

        internal VaultOnServer(VaultData data)
        {
            this.data = data;
        }

        public string Name
        {
            get { return data.Name; }
        }

        public string GUID
        {
            get { return data.Guid; }
        }

        public Vault LogIn()
        {
            return new Vault(data);
        }
    }
}
