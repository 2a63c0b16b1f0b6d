/*
 * Read-only connection inputs: credentials plus the chosen authentication and connection modes,
 * each paired with the full set of modes offered. GetConnectionDetails returns them as a
 * ConnectionDetails.
 */
using MFilesApi.Models;

namespace MFilesExporter.ViewModels.Wizard
{
    public interface IConnectionViewModel
    {
        string Password { get; }
        string Username { get; }
        AuthenticationMode AuthenticationMode { get; }
        AuthenticationMode[] AllAuthenticationModes { get; }
        ConnectionMode ConnectionMode { get; }
        ConnectionMode[] AllConnectionModes { get; }

        ConnectionDetails GetConnectionDetails();
    }
}
