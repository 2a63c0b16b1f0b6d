/*
 * Turns command-line arguments into an export request. Parse walks them in pairs, finds each
 * option by reflection among the public properties of ExportSettings and converts its value to
 * that property's type. Create checks the required settings, fills in the connection and passes it
 * all to the export service. Any exception on the way becomes a request holding only its message.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MFilesApi.Models;
using MFilesExporter.Models;
using MFilesExporter.Services;

namespace MFilesExporter.Factories
{
    /// <summary>
    /// Reads an export from command-line arguments: "--Setting value" pairs, one for each setting
    /// of ExportSettings (names in any case), e.g. "--Server localhost --Vault Sales --OutputPath
    /// C:\Export --ObjectTypeIds 1,2 --VersionMode All".
    /// </summary>
    internal class ExportRequestFactory
    {
        private readonly ExportService exportService;

        public ExportRequestFactory(ExportService exportService)
        {
            this.exportService = exportService;
        }

        /// <summary>
        /// Without arguments there is no request (null) and the window takes over; arguments that
        /// give no export give a request holding only the error.
        /// </summary>
        public ExportRequest Create(string[] args)
        {
            if (args.Length == 0)
            {
                return null;
            }
            try
            {
                var s = Parse(args);
                // Checked in this order, so with both Vault and OutputPath empty the error is
                // "--Vault is missing."
                foreach (var (name, value) in new[] { ("Server", s.Server), ("Vault", s.Vault), ("OutputPath", s.OutputPath) })
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new ArgumentException($"--{name} is missing.");
                    }
                }
                // A port of 0 becomes the transport default, e.g. 443 for Https.
                var connection = new ConnectionDetails
                {
                    AuthenticationMode = s.AuthenticationMode,
                    ConnectionMode = s.ConnectionMode,
                    Port = s.Port != 0 ? s.Port : s.ConnectionMode.GetDefaultPort(),
                    Server = s.Server,
                    Username = s.Username,
                    Password = s.Password,
                    Domain = s.Domain,
                };
                // The vault is given by name only, with no GUID, so the vault factory matches it
                // by name; absent type IDs become an empty array.
                return exportService.Create(new ExportParameters(connection, new VaultItem { Name = s.Vault }),
                    s.ObjectTypeIds ?? new int[0],
                    exportService.CombineFilePath(s.OutputPath, "metadata", ExportFileFormat.CSV),
                    true,
                    exportService.GetFileFolder(s.OutputPath),
                    s.IsExportDeletedItemsEnabled,
                    s.Destination,
                    s.SearchMode,
                    s.SegmentSize,
                    s.DownloadMode,
                    new ExportRange(s.VersionMode, s.ModifiedAfter, s.ModifiedBefore),
                    new ObjectTypeFilter[0]);
            }
            catch (Exception ex)
            {
                return new ExportRequest(ex.Message);
            }
        }

        /// <summary>
        /// Lists are comma-separated and dates are read as in "2024-05-31"; a segment size not
        /// given is 1000, as in the wizard.
        /// </summary>
        public ExportSettings Parse(string[] args)
        {
            var settings = new ExportSettings { SegmentSize = 1000 };
            // Arguments go two at a time, so options sit at even indexes and the next argument is
            // always taken as the value, even "--Vault".
            for (int i = 0; i < args.Length; i += 2)
            {
                // Option names match ignoring case after the dashes, so "--outputpath" sets
                // OutputPath.
                var property = args[i].StartsWith("--")
                    ? typeof(ExportSettings).GetProperty(args[i].Substring(2), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                    : null;
                if (property == null)
                {
                    throw new ArgumentException("Unknown option: " + args[i]);
                }
                if (i + 1 == args.Length)
                {
                    throw new ArgumentException("No value for " + args[i]);
                }
                // A nullable property gets a value of its underlying type; a repeated option
                // overwrites the earlier value.
                property.SetValue(settings, ToValue(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType, args[i + 1]));
            }
            return settings;
        }

        private static object ToValue(Type type, string text)
        {
            if (type.IsEnum)
            {
                // Names match ignoring case, so "all" and "All" give the same value.
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(int[]))
            {
                // Each comma-separated part must parse as an integer, e.g. "1,2" gives 1 and 2,
                // while "1,,2" throws.
                return text.Split(',').Select(int.Parse).ToArray();
            }
            if (type == typeof(string[]))
            {
                return text.Split(',');
            }
            // Other types, such as int, bool or DateTime, convert with the invariant culture,
            // independent of the machine's regional settings.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
