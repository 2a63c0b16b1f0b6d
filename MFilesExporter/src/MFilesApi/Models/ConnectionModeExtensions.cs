using System;

namespace MFilesApi.Models
{
    public static class ConnectionModeExtensions
    {
        /// <summary>
        /// The port a vault server listens on by default for each transport.
        /// </summary>
        public static int GetDefaultPort(this ConnectionMode mode)
        {
            switch (mode)
            {
                case ConnectionMode.RPC:
                    return 2266;
                case ConnectionMode.Https:
                    return 443;
                case ConnectionMode.GRPC:
                    return 7767;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode));
            }
        }
    }
}
