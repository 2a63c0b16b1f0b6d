/*
 * Connects to an M-Files server by taking two settings from the connection details. The connection
 * mode picks a security mode and an encryption policy. The authentication mode picks which
 * credentials are passed to MFilesServerApplication.Connect. An unsupported value of either enum
 * throws ArgumentOutOfRangeException.
 */
using System;

using MFilesAPI;
using MFilesApi.Models;

#nullable enable

namespace MFilesApi.Factories
{
	public class ServerConnectionFactory : ServerFactoryBase
	{
		/// <summary>
		/// Maps each transport mode to the security-mode and encryption-policy strings that Connect
		/// takes; any other value throws.
		/// </summary>
		private (string Mode, string Policy) GetSecurityValues(ConnectionMode mode)
		{
			switch (mode)
			{
				case ConnectionMode.RPC:
					return (
						Mode: "ctEncrypted",
						Policy: "pengeneral"
					);
				case ConnectionMode.Https:
					return (
						Mode: "ctPlainTextPassword",
						Policy: "pengeneral"
					);
				case ConnectionMode.GRPC:
					return (
							Mode: "ctSameAsServer",
							Policy: "phkSameAsConnection"
					);
				default:
					throw new ArgumentOutOfRangeException(nameof(mode), $"Unsupported {nameof(mode)} value: {mode}");
			}
		}
		
		public MFilesServerApplication ConnectToServer(ConnectionDetails connection)
		{
			// These values are resolved before the application object is created, so an
			// unsupported connection mode fails before anything is built.
			var (
				securityMode,
				encryptionPolicy
			) = this.GetSecurityValues(connection.ConnectionMode);

			var application = new MFilesServerApplication();
			switch (connection.AuthenticationMode)
			{
				case AuthenticationMode.MFilesAccount:
					application.Connect(
						MFAuthType.MFAuthTypeSpecificMFilesUser,
						connection.Username,
						connection.Password,
						Type.Missing,
						securityMode,
						connection.Server,
						encryptionPolicy,
						"",
						false);
					break;

				// Uses the logged-on Windows identity, so the username, password and domain are
				// all passed as Type.Missing.
				case AuthenticationMode.CurrentWindowsAccount:
					application.Connect(
						MFAuthType.MFAuthTypeLoggedOnWindowsUser,
						Type.Missing,
						Type.Missing,
						Type.Missing,
						securityMode,
						connection.Server,
						encryptionPolicy,
						"",
						false);
					break;

				// Unlike the M-Files account case, this one also passes the domain along with the
				// username and password.
				case AuthenticationMode.CustomWindowsAccount:
					application.Connect(
						MFAuthType.MFAuthTypeSpecificWindowsUser,
						connection.Username,
						connection.Password,
						connection.Domain,
						securityMode,
						connection.Server,
						encryptionPolicy,
						"",
						false);
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(connection), $"Unsupported {nameof(AuthenticationMode)} value for {nameof(connection)}: {connection.AuthenticationMode}");
			}

			return application;
		}
	}
}
