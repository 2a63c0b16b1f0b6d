// Stand-in for the vault server's client API (MFilesAPI): object identities, object versions, their
// files and property values, and file download sessions.
using System;
using System.Linq;

namespace MFilesAPI
{
    public class ObjID
    {
        internal ObjID()
        {
        }

        public int ID { get; private set; }

        public int Type { get; private set; }

        internal void SetIDs(int ObjType, int ID)
        {
            Type = ObjType;
            this.ID = ID;
        }
    }

    public class ObjVer
    {
        public int ID { get; private set; }

        public int Type { get; private set; }

        public int Version { get; private set; }

        public ObjID ObjID
        {
            get
            {
                var objID = new ObjID();
                objID.SetIDs(Type, ID);
                return objID;
            }
        }

        public void SetIDs(int ObjType, int ID, int Version)
        {
            Type = ObjType;
            this.ID = ID;
            this.Version = Version;
        }
    }

    public class ObjectVersion
    {
        internal ObjectVersion(ObjectData obj, VersionData version)
        {
            ObjVer = new ObjVer();
            ObjVer.SetIDs(obj.Type, obj.Id, version.Version);
            Class = version.Class;
            Title = version.Title ?? "";
            LastModifiedUtc = version.Modified;
            Files = new ObjectFiles(version.Files.Select(f => new ObjectFile(f)));
        }

        public ObjVer ObjVer { get; }

        public int Class { get; }

        public string Title { get; }


        public DateTime LastModifiedUtc { get; }

        public ObjectFiles Files { get; }
    }

    public class ObjectFile
    {
        internal ObjectFile(FileData file)
        {
            ID = file.Id;
            Version = file.Version;
            Title = file.Name ?? "";
            Extension = file.Extension ?? "";
            LogicalSize = file.Bytes().Length;
            LastModifiedUtc = file.Modified;
        }

        public int ID { get; }

        public int Version { get; }

        public string Title { get; }

        public string Extension { get; }

        public long LogicalSize { get; }

        public DateTime LastModifiedUtc { get; }
    }

    public class PropertyValue
    {
        internal PropertyValue(int propertyDef, string text)
        {
            PropertyDef = propertyDef;
            TypedValue = new TypedValueClass();
            // Every value is stored as text in this stub, whereas an M-Files property value
            // carries the data type of its property definition, such as lookup, date or integer.
            TypedValue.SetValue(MFDataType.MFDatatypeText, text ?? "");
        }

        public int PropertyDef { get; }

        public TypedValue TypedValue { get; }
    }

    public class FileDownloadSession
    {
        internal FileDownloadSession(int downloadID, long fileSize)
        {
            DownloadID = downloadID;
            FileSize = fileSize;
        }

        public int DownloadID { get; }

        public long FileSize { get; }
    }
}
