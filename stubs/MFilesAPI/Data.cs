// Stand-in for the vault server's client API (MFilesAPI): the JSON data file that holds the
// servers, users, vaults and objects, read from the path in MFILESAPI_DATA.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace MFilesAPI
{
    internal static class DataFile
    {
        internal const string Variable = "MFILESAPI_DATA";

        internal static string ExistingPath()
        {
            string path = Environment.GetEnvironmentVariable(Variable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new COMException(Variable + " does not name an existing data file (no vault client is available).");
            }
            return path;
        }

        internal static RootData Load()
        {
            string path = ExistingPath();
            try
            {
                var settings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc };
                return JsonConvert.DeserializeObject<RootData>(File.ReadAllText(path), settings) ?? new RootData();
            }
            catch (JsonException ex)
            {
                throw new COMException("The data file " + path + " could not be read: " + ex.Message, ex);
            }
        }
    }

    internal sealed class RootData
    {
        public List<ServerData> Servers { get; set; } = new List<ServerData>();
    }

    internal sealed class ServerData
    {
        public string Address { get; set; }
        public List<UserData> Users { get; set; } = new List<UserData>();
        public List<VaultData> Vaults { get; set; } = new List<VaultData>();
    }

    internal sealed class UserData
    {
        public string Name { get; set; }
        public string Password { get; set; }
    }

    internal sealed class VaultData
    {
        public string Name { get; set; }
        public string Guid { get; set; }
        public List<ObjectTypeData> ObjectTypes { get; set; } = new List<ObjectTypeData>();
        public List<PropertyDefData> PropertyDefs { get; set; } = new List<PropertyDefData>();
        public List<ClassData> Classes { get; set; } = new List<ClassData>();
        public List<ObjectData> Objects { get; set; } = new List<ObjectData>();

        internal ObjectData FindObject(int type, int id)
        {
            return Objects.FirstOrDefault(o => o.Type == type && o.Id == id);
        }
    }

    internal sealed class ObjectTypeData
    {
        public int Id { get; set; }
        public string NameSingular { get; set; }
        public int? OwnerType { get; set; }
    }

    internal sealed class PropertyDefData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public MFDataType DataType { get; set; }
        public bool Predefined { get; set; }
    }

    internal sealed class ClassData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ObjectType { get; set; }
        public List<ClassPropertyData> PropertyDefs { get; set; } = new List<ClassPropertyData>();
    }

    internal sealed class ClassPropertyData
    {
        public int Id { get; set; }
        public bool Required { get; set; }
    }

    internal sealed class ObjectData
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public List<VersionData> Versions { get; set; } = new List<VersionData>();

        internal VersionData Latest()
        {
            return Versions.OrderByDescending(v => v.Version).FirstOrDefault();
        }
    }

    internal sealed class VersionData
    {
        public int Version { get; set; }
        public int Class { get; set; }
        public string Title { get; set; }
        public bool Deleted { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Values here are plain strings keyed by property definition ID, whereas MFilesAPI holds
        /// each value as a TypedValue carrying its own data type.
        /// </summary>
        public Dictionary<int, string> Properties { get; set; } = new Dictionary<int, string>();
        public List<FileData> Files { get; set; } = new List<FileData>();
    }

    internal sealed class FileData
    {
        public int Id { get; set; }
        public int Version { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public string Content { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// File content here is text turned into UTF-8 bytes, with null giving no bytes, whereas a
        /// real vault returns each file's stored bytes as they are.
        /// </summary>
        internal byte[] Bytes()
        {
            return System.Text.Encoding.UTF8.GetBytes(Content ?? "");
        }
    }
}
