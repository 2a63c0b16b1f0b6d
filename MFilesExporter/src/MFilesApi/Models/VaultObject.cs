/*
 * Holds one version of a vault object as the mapper builds it: the model version, class, title and
 * file list given at construction. The getters return these as stored, so GetFiles hands back the
 * very list the constructor received.
 */
using System.Collections.Generic;

namespace MFilesApi.Models
{
    public class VaultObject : IObjectVersionInfo
    {
        private readonly ObjectVersion version;
        private readonly List<ObjectFileInfo> files;

        public VaultObject(ObjectVersion version, int objectClass, string title, List<ObjectFileInfo> files)
        {
            this.version = version;
            this.files = files;
            Class = objectClass;
            Title = title;
        }

        public int Class { get; }

        public string Title { get; }

        /// <summary>
        /// Title, object ID and version, e.g. "Offer (12/3)".
        /// </summary>
        public string GetDisplayName()
        {
            return $"{Title} ({version.Id}/{version.Version})";
        }

        public List<ObjectFileInfo> GetFiles()
        {
            return files;
        }

        public ObjectVersion ToObjectVer()
        {
            return version;
        }
    }
}
