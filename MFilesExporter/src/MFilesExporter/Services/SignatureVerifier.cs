/*
 * Checks RSA signatures using a public key read from an XML resource embedded in the assembly. The
 * constructor loads the key once and creates one SHA-256 instance. Every Verify call reuses that
 * instance to hash the data, then checks the signature against the hash with PKCS#1 v1.5 padding.
 */
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace MFilesExporter.Services
{
    internal class SignatureVerifier : ISignatureVerifier
    {
        private readonly RSACryptoServiceProvider _publicKey;
        private readonly SHA256 _sha256;

        public SignatureVerifier()
        {
            _publicKey = LoadPublicKey();
            _sha256 = SHA256.Create();
        }

        private RSACryptoServiceProvider LoadPublicKey()
        {
            string publicKeyXml = GetResourceString();

            RSACryptoServiceProvider provider = new();
            provider.FromXmlString(publicKeyXml);

            return provider;
        }

        public bool Verify(byte[] data, byte[] signature)
        {
            var hash = _sha256.ComputeHash(data);
            // A signature that does not match the hash produces false instead of an exception.
            return _publicKey.VerifyHash(hash, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        internal static string GetResourceString()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            var resourceName = "MFilesExporter.publickey.xml";

            using Stream? stream = assembly.GetManifestResourceStream(resourceName);
            using StreamReader reader = new(stream);
            return reader.ReadToEnd();
        }
    }
}
