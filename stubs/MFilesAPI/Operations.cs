// Stand-in for the vault server's client API (MFilesAPI): the operation groups of a vault, which
// read and search the vault's part of the data file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MFilesAPI
{
    public class VaultObjectOperations
    {
        private readonly Vault vault;

        internal VaultObjectOperations(Vault vault)
        {
            this.vault = vault;
        }

        /// <summary>
        /// Every stored version of the object, newest first.
        /// </summary>
        public ObjectVersions GetHistory(ObjID ObjID)
        {
            if (ObjID == null)
            {
                throw new ArgumentNullException(nameof(ObjID));
            }
            ObjectData obj = vault.Data.FindObject(ObjID.Type, ObjID.ID);
            if (obj == null)
            {
                throw new COMException("Object " + ObjID.Type + "-" + ObjID.ID + " not found.");
            }
            return new ObjectVersions(obj.Versions.OrderByDescending(v => v.Version).Select(v => new ObjectVersion(obj, v)));
        }
    }

    public class VaultObjectSearchOperations
    {
        private readonly Vault vault;

        internal VaultObjectSearchOperations(Vault vault)
        {
            this.vault = vault;
        }

        /// <summary>
        /// The latest version of each matching object, in data-file order. MaxResultCount above 0
        /// caps the number of results; sorting and the timeout are not used.
        /// </summary>
        public ObjectSearchResults SearchForObjectsByConditionsEx(SearchConditions SearchConditions, MFSearchFlags SearchFlags,
            bool SortResults, int MaxResultCount, int SearchTimeoutInSeconds)
        {
            // SearchFlags is ignored, so only latest versions are ever searched, whereas in
            // M-Files a flag such as MFSearchFlagLookInAllVersions widens the search to older
            // versions.
            IEnumerable<ObjectVersion> matches = Matches(SearchConditions);
            if (MaxResultCount > 0)
            {
                matches = matches.Take(MaxResultCount);
            }
            return new ObjectSearchResults(matches);
        }

        public int GetObjectCountInSearch(SearchConditions SearchConditions, MFSearchFlags SearchFlags)
        {
            return Matches(SearchConditions).Count();
        }

        private IEnumerable<ObjectVersion> Matches(SearchConditions conditions)
        {
            if (conditions == null)
            {
                throw new ArgumentNullException("SearchConditions");
            }
            foreach (ObjectData obj in vault.Data.Objects)
            {
                VersionData latest = obj.Latest();
                if (latest != null && conditions.Matches(obj, latest))
                {
                    yield return new ObjectVersion(obj, latest);
                }
            }
        }
    }

    public class VaultObjectFileOperations
    {
        private readonly Vault vault;
        private readonly Dictionary<int, byte[]> downloads = new Dictionary<int, byte[]>();
        private int nextDownloadID = 1;

        internal VaultObjectFileOperations(Vault vault)
        {
            this.vault = vault;
        }

        public void DownloadFile(int File, int Version, string FilePath)
        {
            if (FilePath == null)
            {
                throw new ArgumentNullException(nameof(FilePath));
            }
            System.IO.File.WriteAllBytes(FilePath, FindFile(File, Version).Bytes());
        }

        public FileDownloadSession DownloadFileInBlocks_Begin(int File, int Version)
        {
            byte[] bytes = FindFile(File, Version).Bytes();
            int id = nextDownloadID++;
            downloads[id] = bytes;
            return new FileDownloadSession(id, bytes.Length);
        }

        /// <summary>
        /// At most BlockSize bytes from Offset; fewer at the end of the file and none past it.
        /// </summary>
        public byte[] DownloadFileInBlocks_ReadBlock(int DownloadID, int BlockSize, long Offset)
        {
            if (BlockSize < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(BlockSize), "The block size must be at least 1.");
            }
            if (Offset < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(Offset), "The offset must not be negative.");
            }
            if (!downloads.TryGetValue(DownloadID, out byte[] bytes))
            {
                throw new COMException("Unknown download session " + DownloadID + ".");
            }
            if (Offset >= bytes.Length)
            {
                return new byte[0];
            }
            int count = (int)Math.Min(BlockSize, bytes.Length - Offset);
            var block = new byte[count];
            Array.Copy(bytes, Offset, block, 0, count);
            return block;
        }

        private FileData FindFile(int id, int version)
        {
            FileData file = vault.Data.Objects
                .SelectMany(o => o.Versions)
                .SelectMany(v => v.Files)
                .FirstOrDefault(f => f.Id == id && f.Version == version);
            if (file == null)
            {
                throw new COMException("File " + id + " version " + version + " not found.");
            }
            return file;
        }
    }

    public class VaultPropertyDefOperations
    {
        private readonly Vault vault;

        internal VaultPropertyDefOperations(Vault vault)
        {
            this.vault = vault;
        }

        public PropertyDefs GetPropertyDefs()
        {
            return new PropertyDefs(vault.Data.PropertyDefs.Select(p => new PropertyDef(p)));
        }
    }

    public class VaultClassOperations
    {
        private readonly Vault vault;

        internal VaultClassOperations(Vault vault)
        {
            this.vault = vault;
        }

        public ObjectClasses GetAllObjectClasses()
        {
            return new ObjectClasses(vault.Data.Classes.Select(c => new ObjectClass(c)));
        }
    }

    public class VaultObjectTypeOperations
    {
        private readonly Vault vault;

        internal VaultObjectTypeOperations(Vault vault)
        {
            this.vault = vault;
        }

        public ObjType GetObjectType(int ObjectType)
        {
            ObjectTypeData type = vault.Data.ObjectTypes.FirstOrDefault(t => t.Id == ObjectType);
            if (type == null)
            {
                throw new COMException("Object type " + ObjectType + " not found.");
            }
            return new ObjType(type);
        }
    }

    public class VaultObjectPropertyOperations
    {
        private readonly Vault vault;

        internal VaultObjectPropertyOperations(Vault vault)
        {
            this.vault = vault;
        }

        /// <summary>
        /// The properties of exactly the given object version, as text values.
        /// </summary>
        public PropertyValues GetProperties(ObjVer ObjVer, bool UpdateFromServer = true)
        {
            if (ObjVer == null)
            {
                throw new ArgumentNullException(nameof(ObjVer));
            }
            VersionData version = vault.Data.FindObject(ObjVer.Type, ObjVer.ID)?.Versions.FirstOrDefault(v => v.Version == ObjVer.Version);
            if (version == null)
            {
                throw new COMException("Object version " + ObjVer.Type + "-" + ObjVer.ID + "-" + ObjVer.Version + " not found.");
            }
            return new PropertyValues(version.Properties.Select(p => new PropertyValue(p.Key, p.Value)));
        }
    }
}
