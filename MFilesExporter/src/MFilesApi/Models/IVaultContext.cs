using MFilesAPI;

namespace MFilesApi.Models
{
    /// <summary>
    /// A logged-in vault that the services work on.
    /// </summary>
    public interface IVaultContext
    {
        Vault Vault { get; }
    }
}
