/*
 * Implements IVaultContext by holding an M-Files Vault in a settable property.
 */
using MFilesAPI;

namespace MFilesApi.Models
{
    public class VaultContext : IVaultContext
    {

        public Vault Vault { get; set; }
    }
}
