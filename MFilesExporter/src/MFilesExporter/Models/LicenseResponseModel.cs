/*
 * Serializable License and Signature byte arrays, both set to empty arrays instead of null.
 */
using System;

namespace MFilesExporter.Models
{
    [Serializable]
    public class LicenseResponseModel
    {
        public byte[] License { get; set; }
        public byte[] Signature { get; set; }

        public LicenseResponseModel()
        {
            License = Array.Empty<byte>();
            Signature = Array.Empty<byte>();
        }
    }
}
