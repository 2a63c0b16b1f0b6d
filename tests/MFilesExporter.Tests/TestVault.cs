/*
 * Builds vault stub data, requests and exporters for the tests. Use copies the sample
 * Data/vault.json into a fresh folder, optionally with objects made by Object, Version and File,
 * and points MFILESAPI_DATA at it. Request and Exporter then assemble an ExportRequest and a
 * FileExporter from real services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesExporter.Models;
using MFilesExporter.Services;
using Newtonsoft.Json.Linq;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MFilesExporter.Tests
{
    /// <summary>
    /// The vault stub's content for a test, and the export classes joined as AppModule joins them.
    /// </summary>
    internal static class TestVault
    {
        /// <summary>
        /// Writes the sample vault (Data/vault.json), with the given objects in place of its own
        /// when there are any, to a new file and points MFILESAPI_DATA at it.
        /// </summary>
        public static string Use(params object[] objects)
        {
            var data = JObject.Parse(System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "vault.json")));
            // Without objects the sample vault's own objects are kept; otherwise they are replaced
            // wholesale in the first server's first vault.
            if (objects.Length > 0)
            {
                data["servers"][0]["vaults"][0]["objects"] = JArray.FromObject(objects);
            }
            var path = Path.Combine(NewFolder(), "vault.json");
            System.IO.File.WriteAllText(path, data.ToString());
            // This is a process-wide variable, which is one reason the assembly turns off parallel
            // tests. The returned path lets callers edit the data further.
            Environment.SetEnvironmentVariable("MFILESAPI_DATA", path);
            return path;
        }

        public static object Object(int id, params object[] versions)
        {
            return new { id, type = 0, versions };
        }

        public static object Version(int version, int @class, string title, string modified, bool deleted = false, params object[] files)
        {
            // @class becomes the JSON name "class". Property "0" holds the title and "1020" holds
            // the customer text that the CSV's last two columns show.
            return new { version, @class, title, deleted, modified, properties = new Dictionary<string, string> { ["0"] = title, ["1020"] = "Customer of " + title }, files };
        }

        public static object File(int id, int version, string name, string content)
        {
            // Every file has the extension txt, so it is exported as its name plus .txt.
            return new { id, version, name, extension = "txt", content, modified = "2024-01-01T00:00:00Z" };
        }

        public static string NewFolder()
        {
            // A new GUID on each call keeps every test's folder apart within one shared temp
            // subfolder.
            var path = Path.Combine(Path.GetTempPath(), "mfilesexporter-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static ConnectionDetails Login(string password = "secret")
        {
            // The password defaults to "secret"; Export_FailsOnAWrongPassword passes a different
            // one.
            return new ConnectionDetails { Server = "localhost", AuthenticationMode = AuthenticationMode.MFilesAccount, Username = "admin", Password = password, Port = 2266 };
        }

        /// <summary>
        /// A request as the wizard makes it, exporting into the given folder.
        /// </summary>
        public static ExportRequest Request(string folder, int[] classIds = null, bool deleted = false, SearchType searchType = SearchType.AllAtOnce,
            int segmentSize = 1000, DownloadType downloadType = DownloadType.Default, ExportRange range = null, string template = "", string password = "secret")
        {
            // MFilesExporter's ExportService supplies the paths: metadata.csv in the folder and
            // the Files subfolder beneath it, which is where the tests read them.
            var paths = new Services.ExportService();
            var vault = new VaultItem { Name = "Sample Vault" };
            // An empty class list selects every class, and the range defaults to the latest
            // version with no bounds.
            return paths.Create(new ExportParameters(Login(password), vault), classIds ?? new int[0], paths.CombineFilePath(folder, "metadata", ExportFileFormat.CSV),
                true, paths.GetFileFolder(folder), deleted, template, searchType, segmentSize, downloadType,
                range ?? new ExportRange(ExportVersionMode.Latest, null, null), new ObjectTypeFilter[0]);
        }

        public static ObjectSearchService SearchService()
        {
            return new ObjectSearchService(new SearchConditionFactory(), new ObjectResultMapper());
        }

        /// <summary>
        /// The export engine over the real vault layer, as the container builds it.
        /// </summary>
        public static FileExporter Exporter(ISettingsRepo settings = null, IConsoleWriters console = null)
        {
            var fileNames = new FileNameFactory();
            // The file factory and the CSV exporter are passed as functions that take the class
            // list, and FileNameFactory is shared by the file factory and the vault export
            // service.
            return new FileExporter(SearchService(), classes => new ExportFileFactory(classes, fileNames),
                new MFilesApi.Services.ExportService(fileNames), new VaultInfoFactory(new ServerConnectionFactory()),
                classes => new CsvExporter(classes), new ObjectClassProvider(new ModelFactory()), new DirectoryService(),
                settings ?? new SettingsRepo(), new ExportLogService(new LoggerConfiguration().CreateLogger()),
                new ObjectHistoryService(new ObjectResultMapper()), console ?? new ConsoleWriters());
        }
    }
}
