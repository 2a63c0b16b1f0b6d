using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MFilesApi.Models;
using MFilesExporter.Models;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Writes the metadata file: a header of the fixed columns and every property of the exported
    /// classes, then one comma-separated row per entry.
    /// </summary>
    internal class CsvExporter
    {
        private static readonly string[] FixedColumns = { "ObjectId", "Version", "Class", "Title", "FileName", "FilePath" };

        private readonly string[] columns;

        public CsvExporter(IEnumerable<ClassModel> classes)
        {
            columns = FixedColumns
                .Concat(classes.SelectMany(c => c.ClassProperties).Select(p => p.Name))
                .Distinct().ToArray();
        }

        /// <summary>
        /// Creates the metadata file and its folder, and writes the header.
        /// </summary>
        public TextWriter Initialize(ExportRequest request)
        {
            var path = request.GetMetadataFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            var writer = new StreamWriter(path, false, new UTF8Encoding(true));
            writer.WriteLine(string.Join(",", columns.Select(Escape)));
            return writer;
        }

        public Task WriteRowAsync(TextWriter writer, PropertyMap row)
        {
            var values = row.GetProperties();
            return writer.WriteLineAsync(string.Join(",", columns.Select(c => Escape(values.GetValueOrDefault(c, string.Empty)))));
        }

        /// <summary>
        /// A value holding a comma, quote or line break is quoted, with its quotes doubled.
        /// </summary>
        private static string Escape(string value)
        {
            value ??= string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
