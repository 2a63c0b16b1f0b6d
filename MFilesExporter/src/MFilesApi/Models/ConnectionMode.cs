/*
 * Three connection choices, RPC, HTTPS and gRPC, numbered 0 to 2.
 */
namespace MFilesApi.Models
{
    public enum ConnectionMode
    {
        RPC,
        Https,
        GRPC
    }
}
