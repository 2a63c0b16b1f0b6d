// Stand-in for the vault server's client API (MFilesAPI): the vault's structure, i.e. property
// definitions, object classes and object types.
namespace MFilesAPI
{
    public class PropertyDef
    {
        internal PropertyDef(PropertyDefData data)
        {
            ID = data.Id;
            Name = data.Name ?? "";
            DataType = data.DataType;
            Predefined = data.Predefined;
        }

        public int ID { get; }

        public string Name { get; }

        public MFDataType DataType { get; }

        public bool Predefined { get; }
    }

    public class ObjectClass
    {
        internal ObjectClass(ClassData data)
        {
            ID = data.Id;
            Name = data.Name ?? "";
            ObjectType = data.ObjectType;
            AssociatedPropertyDefs = new AssociatedPropertyDefs(data.PropertyDefs.ConvertAll(p => new AssociatedPropertyDef(p)));
        }

        public int ID { get; }

        public string Name { get; }

        public int ObjectType { get; }

        public AssociatedPropertyDefs AssociatedPropertyDefs { get; }
    }

    public class AssociatedPropertyDef
    {
        internal AssociatedPropertyDef(ClassPropertyData data)
        {
            PropertyDef = data.Id;
            Required = data.Required;
        }

        public int PropertyDef { get; }

        public bool Required { get; }
    }

    public class ObjType
    {
        internal ObjType(ObjectTypeData data)
        {
            ID = data.Id;
            NameSingular = data.NameSingular ?? "";
            HasOwnerType = data.OwnerType.HasValue;
            OwnerType = data.OwnerType ?? -1;
        }

        public int ID { get; }

        public string NameSingular { get; }

        public bool HasOwnerType { get; }

        public int OwnerType { get; }
    }
}
