/*
 * Reads every object class of a vault and turns each into a class model with its list of
 * properties. All property definitions are loaded once into a dictionary keyed by ID and reused
 * for every class, so each associated property is a lookup rather than a vault call. When a
 * class's object type has an owner type, the owner comes first in the property list as a required
 * entry.
 */
using System.Collections.Generic;

using MFilesApi.Factories;
using MFilesApi.Models;

using MFilesAPI;

namespace MFilesApi.Services
{
    public class ObjectClassProvider : ServiceBase, IClassService
    {
        private readonly ModelFactory modelFactory;

        public ObjectClassProvider(ModelFactory modelFactory)
        {
            this.modelFactory = modelFactory;
        }

        private Dictionary<int, PropertyDef> GetAllPropertyDefs(Vault vault)
        {
            var propertyDefs = new Dictionary<int, PropertyDef>();
            foreach (PropertyDef propertyDef in vault.PropertyDefOperations.GetPropertyDefs())
            {
                // Add throws if two definitions share the same ID.
                propertyDefs.Add(propertyDef.ID, propertyDef);
            }

            return propertyDefs;
        }
        
        private string[] GetHiddenFieldsList()
        {
            // Returns an empty array, so no property name is filtered out.
            return new string[0];
        }

        /// <summary>
        /// Depends on the enum name starting with that prefix; a name such as MFDatatypeText yields
        /// "Text".
        /// </summary>
        private string GetTypeName(MFDataType type)
        {
            // Removes the "MFDatatype" prefix of the enum name to get the type name.
            return type.ToString().Substring("MFDatatype".Length);
        }

        public IEnumerable<PropertyItem> CreateProperties(ObjType objType, ObjectClass objectClass,
            Dictionary<int, PropertyDef> propertyDefs)
        {
            var classProperties = new List<PropertyItem>();

            // The caller passes the owner type here; its singular name becomes a required first
            // entry with a fixed type string and no ID set.
            if (objType != null)
            {
                classProperties.Add(new PropertyItem
                    {Name = objType.NameSingular, Required = true, Type = "UUID-objprops-mfiles100"});
            }

            var hiddenFields = new HashSet<string>(this.GetHiddenFieldsList());

            foreach (AssociatedPropertyDef? associatedPropertyDef in objectClass.AssociatedPropertyDefs)
            {
                // A property ID missing from the dictionary throws KeyNotFoundException.
                var propertyDef = propertyDefs[associatedPropertyDef.PropertyDef];

                if (hiddenFields.Contains(propertyDef.Name))
                    continue;

                classProperties.Add(new PropertyItem
                {
                    Id = propertyDef.ID, Required = associatedPropertyDef.Required,
                    Type = this.GetTypeName(propertyDef.DataType), Name = propertyDef.Name,
                    IsPredefined = propertyDef.Predefined
                });
            }

            return classProperties;
        }

        public IEnumerable<ClassModel> GetObjectClasses(IVaultContext connection)
        {
            Vault vault = connection.Vault;
            ObjectClasses objectClasses = vault.ClassOperations.GetAllObjectClasses();
            var propertyDefs = GetAllPropertyDefs(vault);

            var exportClasses = new List<ClassModel>();

            foreach (ObjectClass objectClass in objectClasses)
            {
                ObjType objType = vault.ObjectTypeOperations.GetObjectType(objectClass.ObjectType);
                ObjType? ownerType = null;
                // Only owned types cause a second lookup; otherwise ownerType stays null and no
                // owner entry is added.
                if (objType.HasOwnerType)
                {
                    ownerType = vault.ObjectTypeOperations.GetObjectType(objType.OwnerType);
                }

                var exportClass = new ClassModel {Name = objectClass.Name, Id = objectClass.ID};
                exportClass.ClassProperties.AddRange(this.CreateProperties(ownerType, objectClass, propertyDefs));
                exportClasses.Add(exportClass);
            }

            return exportClasses;
        }
    }
}
