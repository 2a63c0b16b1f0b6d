namespace MFilesExporter.Services
{
    /// <summary>
    /// Checks data against its signature.
    /// </summary>
    internal interface ISignatureVerifier
    {
        bool Verify(byte[] data, byte[] signature);
    }
}
