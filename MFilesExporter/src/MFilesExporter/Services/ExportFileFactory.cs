using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesAPI;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Builds the metadata row of one object version and file: the fixed columns, the class's
    /// properties, and the folder the file goes to, made from the folder template by replacing
    /// each "{Name}" with the row's value of that column.
    /// </summary>
    internal class ExportFileFactory
    {
        private readonly Dictionary<int, ClassModel> classes;
        private readonly IFileNameFactory fileNameFactory;

        public ExportFileFactory(IEnumerable<ClassModel> classes, IFileNameFactory fileNameFactory)
        {
            this.classes = classes.ToDictionary(c => c.Id);
            this.fileNameFactory = fileNameFactory;
        }

        public PropertyMap Create(IVaultContext vault, IObjectVersionInfo version, ObjectFileInfo file, FileInclusion inclusion, string folderTemplate, DownloadContext downloadContext)
        {
            var objVer = version.ToObjectVer();
            var row = new Dictionary<string, string>
            {
                ["ObjectId"] = objVer.Id.ToString(),
                ["Version"] = objVer.Version.ToString(),
                ["Class"] = classes[version.Class].Name,
                ["Title"] = version.Title,
            };
            // The owner object type heads the class's list without a property ID of its own.
            var names = classes[version.Class].ClassProperties.Where(p => p.Type != "UUID-objprops-mfiles100").ToDictionary(p => p.Id, p => p.Name);
            foreach (PropertyValue value in vault.Vault.ObjectPropertyOperations.GetProperties(ObjVerFactory.NewObjVerFrom(objVer)))
            {
                if (names.TryGetValue(value.PropertyDef, out var name))
                {
                    row[name] = value.TypedValue.DisplayValue;
                }
            }
            if (file != null && inclusion == FileInclusion.Include)
            {
                row["FileName"] = fileNameFactory.ToFileSystemSafeName(version, file, downloadContext);
                row["FilePath"] = ExpandTemplate(folderTemplate ?? string.Empty, row);
            }
            return new PropertyMap(file, row);
        }

        /// <summary>
        /// Each folder level of the template is filled in and made safe for the file system;
        /// levels may be separated by "\" or "/".
        /// </summary>
        private static string ExpandTemplate(string template, Dictionary<string, string> row)
        {
            var levels = template.Split(new[] { '\\', '/' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(level => Regex.Replace(level, @"\{([^{}]*)\}", m => row.GetValueOrDefault(m.Groups[1].Value, string.Empty)))
                .Select(FileNameFactory.ReplaceInvalidCharacters)
                .ToArray();
            return levels.Length == 0 ? string.Empty : Path.Combine(levels);
        }
    }
}
