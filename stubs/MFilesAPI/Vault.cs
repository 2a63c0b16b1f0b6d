// Stand-in for the vault server's client API (MFilesAPI): a vault session and its operation groups.
using System.Runtime.InteropServices;

namespace MFilesAPI
{
    public class Vault
    {
        private readonly VaultData data;

        internal Vault(VaultData data)
        {
            this.data = data;
            ObjectOperations = new VaultObjectOperations(this);
            ObjectSearchOperations = new VaultObjectSearchOperations(this);
            ObjectFileOperations = new VaultObjectFileOperations(this);
            PropertyDefOperations = new VaultPropertyDefOperations(this);
            ClassOperations = new VaultClassOperations(this);
            ObjectTypeOperations = new VaultObjectTypeOperations(this);
            ObjectPropertyOperations = new VaultObjectPropertyOperations(this);
        }

        public VaultObjectOperations ObjectOperations { get; }

        public VaultObjectSearchOperations ObjectSearchOperations { get; }

        public VaultObjectFileOperations ObjectFileOperations { get; }

        public VaultPropertyDefOperations PropertyDefOperations { get; }

        public VaultClassOperations ClassOperations { get; }

        public VaultObjectTypeOperations ObjectTypeOperations { get; }

        public VaultObjectPropertyOperations ObjectPropertyOperations { get; }

        internal VaultData Data
        {
            get
            {
                if (data == null)
                {
                    throw new COMException("Not logged in to a vault.");
                }
                return data;
            }
        }
    }

    /// <summary>
    /// An unconnected vault. Creating one fails when the vault client is not installed, which here
    /// means MFILESAPI_DATA does not name an existing file.
    /// </summary>
    public class VaultClass : Vault
    {
        public VaultClass()
            : base(null)
        {
            DataFile.ExistingPath();
        }
    }
}
