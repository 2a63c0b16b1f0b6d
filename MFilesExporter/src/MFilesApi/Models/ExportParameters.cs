namespace MFilesApi.Models
{
    /// <summary>
    /// The server login and the vault an export reads from.
    /// </summary>
    public class ExportParameters
    {
        private readonly ConnectionDetails loginArgs;

        public ExportParameters(ConnectionDetails loginArgs, VaultItem vault)
        {
            this.loginArgs = loginArgs;
            Vault = vault;
        }

        public VaultItem Vault { get; }

        public ConnectionDetails GetLoginArgs()
        {
            return loginArgs;
        }
    }
}
