/*
 * Pairs a file with a dictionary of property names to values. The dictionary is kept as the same
 * instance the caller passed, so later changes to it show here.
 */
using MFilesApi.Models;
using System.Collections.Generic;
using System.Linq;

namespace MFilesExporter.Models
{
    public class PropertyMap
    {
        private readonly Dictionary<string, string> _properties;
        private ObjectFileInfo _file;

        public PropertyMap(ObjectFileInfo file, Dictionary<string, string> properties)
        {
            SetFile(file);
            _properties = properties;
        }

        public Dictionary<string, string> GetProperties()
        {
            return _properties;
        }

        public ObjectFileInfo GetFile()
        {
            return _file;
        }

        public void SetFile(ObjectFileInfo file)
        {
            _file = file;
        }

        public override string ToString()
        {
            // Joins the entries with tabs in dictionary order, so entries A=1 and B=2 give "A =
            // 1", a tab, then "B = 2".
            return string.Join("\t", GetProperties().Select(v => $"{v.Key} = {v.Value}"));
        }
    }
}
