using ObjectFileVersion = MFilesApi.Models.ObjectFileInfo;
using MFilesApi.Models;
using System.Collections.Generic;
using System.Linq;

namespace MFilesExporter.Models
{
    public class PropertyMap
    {
        private readonly Dictionary<string, string> _properties;
        private ObjectFileVersion _objectType;

        public PropertyMap(ObjectFileVersion c, Dictionary<string, string> e)
        {
            SetObjectType(c);
            // The dictionary is stored by reference, so later changes by the caller show through.
            _properties = e;
        }

        public Dictionary<string, string> GetProperties()
        {
            return _properties;
        }

        public ObjectFileVersion GetObjectType()
        {
            return _objectType;
        }

        public void SetObjectType(ObjectFileVersion c)
        {
            _objectType = c;
        }

        /// <summary>
        /// Pairs are tab-separated, for example "A = 1\tB = 2", in dictionary enumeration order.
        /// </summary>
        public override string ToString()
        {
            return string.Join("\t", GetProperties().Select(v => $"{v.Key} = {v.Value}"));
        }
    }
}
