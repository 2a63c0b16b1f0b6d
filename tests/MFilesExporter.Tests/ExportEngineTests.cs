/*
 * Drives FileExporter, built by TestVault over the real vault layer, against vault stub data
 * written for each test. Each test checks what an export leaves behind: the metadata.csv rows, the
 * files under Files, the result counts and the records passed to the report callback. A test first
 * calls Use to set the vault data, then runs a Request for a fresh folder, with Settings supplying
 * the per-class file cap. The cases cover deleted objects, version modes, the cap, unknown
 * classes, failed and block-wise downloads, cancellation, folder templates and a wrong password.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesExporter.Models;
using MFilesExporter.Services;
using Newtonsoft.Json.Linq;
using Xunit;
using static MFilesExporter.Tests.TestVault;

namespace MFilesExporter.Tests
{
    /// <summary>
    /// The export engine (FileExporter) over the real vault layer and the vault stub's data.
    /// </summary>
    public class ExportEngineTests
    {
        /// <summary>
        /// The last two columns carry properties "0" and "1020" that TestVault.Version sets: the
        /// title, then "Customer of" plus the title.
        /// </summary>
        private const string Header = "ObjectId,Version,Class,Title,FileName,FilePath,Name or title,Customer";

        [Fact]
        public async Task Export_WritesRowsFilesCountsAndProgress()
        {
            // Object 1 has two versions, object 2 has a version without files, and object 3 has a
            // deleted version. Under the default latest-version mode only version 2 of object 1 is
            // written, so file 10 holds its version-2 content.
            Use(Object(1, Version(1, 1, "Offer", "2024-01-01T10:00:00Z", false, File(10, 1, "Offer", "draft")),
                    Version(2, 1, "Offer", "2024-01-02T10:00:00Z", false, File(10, 2, "Offer", "final"), File(11, 1, "Scan", "scan"))),
                Object(2, Version(1, 1, "Memo", "2024-01-03T10:00:00Z")),
                Object(3, Version(1, 1, "Gone", "2024-01-04T10:00:00Z", true, File(30, 1, "Gone", "gone"))));
            var folder = NewFolder();

            var (result, records) = await Run(Request(folder), max: null);

            Assert.Equal(new[]
            {
                Header,
                "1,2,Invoice,Offer,Offer.txt,,Offer,Customer of Offer",
                "1,2,Invoice,Offer,Scan.txt,,Offer,Customer of Offer",
                "2,1,Invoice,Memo,,,Memo,Customer of Memo",
            }, Csv(folder));
            Assert.Equal(new[] { "Offer.txt=final", "Scan.txt=scan" }, Written(folder));
            // Object 2 still gets a CSV row with empty file columns and a CsvOnly record with file
            // ID -1, while the deleted object 3 gets neither. That gives 2 objects, 2 files and 3
            // entries, one per data row.
            Assert.Equal((2, 2, 3), (result.ObjectCount, result.FileCount, result.GetEntryCount()));
            Assert.Equal(new[] { "Invoice/Offer", "Invoice/Memo" }, records.OfType<ExportObjectRecord>().Select(e => e.Class + "/" + e.Title));
            Assert.Equal(new[] { "10 Success", "11 Success", "-1 CsvOnly" }, records.OfType<ExportFileRecord>().Select(r => r.FileId + " " + r.Result));
            Assert.Contains(records.OfType<ExportMessage>(), m => m.Text == "任務完成。");
        }

        [Theory]
        [InlineData(SearchType.AllAtOnce)]
        [InlineData(SearchType.Segmented)]
        public void Search_ReturnsObjectsInIdOrder(SearchType searchType)
        {
            // With segments of 4, the IDs fall in segments 3, 0 and 1; segment 2 is empty.
            Use(Object(12, Version(1, 1, "C", "2024-01-01")), Object(1, Version(1, 1, "A", "2024-01-01")), Object(5, Version(1, 1, "B", "2024-01-01")));
            var vault = new VaultInfoFactory(new ServerConnectionFactory()).CreateVaultContext(new ExportParameters(Login(), new VaultItem { Name = "Sample Vault" }));

            // The empty class list finds objects of every class here. Both search types must
            // return 1, 5, 12, although the stub lists the objects as 12, 1, 5.
            var found = SearchService().SearchObjects(vault, new int[0], DeletedFilterMode.User, searchType, 4);

            Assert.Equal(new[] { 1, 5, 12 }, found.Select(o => o.ToObjectVer().Id));
        }

        [Theory]
        [InlineData(false, "Invoice 1001,Invoice 1002")]
        [InlineData(true, "Invoice 1001,Invoice 1002,Invoice 1003")]
        public async Task Export_LeavesDeletedObjectsOutUnlessAsked(bool deleted, string titles)
        {
            // With no objects given, the sample vault's own objects stay, and its deleted one is
            // exported only when the request asks for deleted objects.
            Use();

            var (_, records) = await Run(Request(NewFolder(), deleted: deleted));

            Assert.Equal(titles, string.Join(",", records.OfType<ExportObjectRecord>().Select(e => e.Title)));
        }

        [Theory]
        [InlineData(ExportVersionMode.Latest, "Doc.txt=three")]
        [InlineData(ExportVersionMode.All, "Doc_v1.txt=one,Doc_v2.txt=two,Doc_v3.txt=three")]
        [InlineData(ExportVersionMode.TimeRange, "Doc_v2.txt=two,Doc_v3.txt=three")]
        public async Task Export_WritesTheVersionsOfTheMode(ExportVersionMode mode, string files)
        {
            // The range bounds fall on the days of versions 2 and 3, but before and after their times.
            Use(Object(1, Version(1, 1, "Doc", "2024-01-04T23:00:00Z", false, File(10, 1, "Doc", "one")),
                Version(2, 1, "Doc", "2024-01-05T10:00:00Z", false, File(10, 2, "Doc", "two")),
                Version(3, 1, "Doc", "2024-01-09T15:00:00Z", false, File(10, 3, "Doc", "three"))));
            var folder = NewFolder();
            // The start bound is later in its day than version 2's time, and the end bound is
            // midnight before version 3's time. Both versions are still exported, so the range is
            // applied to whole days; version 1, on the day before, stays out.
            var range = new ExportRange(mode, new DateTime(2024, 1, 5, 18, 0, 0), new DateTime(2024, 1, 9));

            // All and TimeRange add _v and the version number to each file name, while Latest
            // writes the plain name.
            await Run(Request(folder, range: range));

            Assert.Equal(files, string.Join(",", Written(folder)));
        }

        [Fact]
        public async Task Export_CapsTheFilesOfEachClass()
        {
            // Objects 1 and 2 are in class 1 and object 3 is in class 2. Use returns the data path
            // so that AddClass can add class 2, named Contract, to it.
            var path = Use(Object(1, Version(1, 1, "A", "2024-01-01", false, File(10, 1, "A1", "a1"), File(11, 1, "A2", "a2"))),
                Object(2, Version(1, 1, "B", "2024-01-01", false, File(20, 1, "B", "b"))),
                Object(3, Version(1, 2, "C", "2024-01-01", false, File(30, 1, "C", "c"))));
            AddClass(path, 2, "Contract");
            var folder = NewFolder();

            // With a cap of 2, object 1's two files use up class 1's count. Object 2's file is
            // therefore Ignored, but its CSV row stays at index 3, after the header, A1 and A2.
            // Class 2 is counted separately and still writes C.
            var (_, records) = await Run(Request(folder), max: 2);

            Assert.Equal(new[] { "A1.txt=a1", "A2.txt=a2", "C.txt=c" }, Written(folder));
            Assert.Equal(new[] { "10 Success", "11 Success", "20 Ignored", "30 Success" }, records.OfType<ExportFileRecord>().Select(r => r.FileId + " " + r.Result));
            Assert.Equal("2,1,Invoice,B,,,B,Customer of B", Csv(folder)[3]);
        }

        [Fact]
        public async Task Export_ReportsButSkipsObjectsOfUnknownClass()
        {
            // Class 99 is not among the vault's classes, so that object gets a record with an
            // empty class name but no file, no CSV row and no count.
            Use(Object(1, Version(1, 99, "Stray", "2024-01-01", false, File(10, 1, "Stray", "s"))),
                Object(2, Version(1, 1, "Kept", "2024-01-01", false, File(20, 1, "Kept", "k"))));
            var folder = NewFolder();

            var (result, records) = await Run(Request(folder));

            Assert.Equal(new[] { "/Stray", "Invoice/Kept" }, records.OfType<ExportObjectRecord>().Select(e => e.Class + "/" + e.Title));
            Assert.Equal(new[] { "Kept.txt=k" }, Written(folder));
            Assert.Equal(2, Csv(folder).Length);
            Assert.Equal((1, 1), (result.ObjectCount, result.FileCount));
        }

        [Fact]
        public async Task Export_ReportsAFailedDownloadAndGoesOn()
        {
            Use(Object(1, Version(1, 1, "Bad", "2024-01-01", false, File(10, 1, "Bad", "b"))),
                Object(2, Version(1, 1, "Good", "2024-01-01", false, File(20, 1, "Good", "g"))));
            var folder = NewFolder();
            // A folder already sitting at Bad.txt's path makes writing that file fail. This must
            // show as an Error record for file 10 without stopping the export of object 2.
            Directory.CreateDirectory(Path.Combine(folder, "Files", "Bad.txt"));

            var (_, records) = await Run(Request(folder));

            Assert.Equal(new[] { "10 Error", "20 Success" }, records.OfType<ExportFileRecord>().Select(r => r.FileId + " " + r.Result));
            Assert.Equal("g", System.IO.File.ReadAllText(Path.Combine(folder, "Files", "Good.txt")));
        }

        [Fact]
        public async Task Export_AlternativeDownloadWritesTheWholeFile()
        {
            // More than one block of 1 MiB, with every line numbered so a lost or repeated block shows.
            var content = string.Concat(Enumerable.Range(0, 150000).Select(i => i.ToString("D9") + "\n"));
            // 150000 lines of 10 bytes each make 1,500,000 bytes: one full block of 1,048,576
            // bytes and a partial one.
            Use(Object(1, Version(1, 1, "Big", "2024-01-01", false, File(10, 1, "Big", content))));
            var folder = NewFolder();

            await Run(Request(folder, downloadType: DownloadType.Alternative));

            Assert.True(content == System.IO.File.ReadAllText(Path.Combine(folder, "Files", "Big.txt")), "The file differs from the vault's.");
        }

        [Fact]
        public async Task Export_StopsWhenCancelled()
        {
            Use(Object(1, Version(1, 1, "A", "2024-01-01", false, File(10, 1, "A", "a"))),
                Object(2, Version(1, 1, "B", "2024-01-01", false, File(20, 1, "B", "b"))));
            var folder = NewFolder();
            var cancel = new CancellationTokenSource();

            // The callback cancels on the first object record. By then A's file has been written
            // and B's never is, and the cancellation reaches the caller as an
            // OperationCanceledException.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                Exporter(new Settings(null)).Export(Request(folder), r => { if (r is ExportObjectRecord) cancel.Cancel(); }, cancel.Token));

            Assert.Equal(new[] { "A.txt=a" }, Written(folder));
        }

        [Fact]
        public async Task Export_PutsFilesInTheTemplateFolders()
        {
            Use(Object(1, Version(1, 1, "Doc", "2024-01-01", false, File(10, 1, "Doc", "d"))));
            var folder = NewFolder();

            // The backslash in the template ends up as the platform's separator in both the
            // FilePath column and the file's place; {Customer} takes the value of property 1020.
            await Run(Request(folder, template: "{Class}\\{Customer}"));

            var path = Path.Combine("Invoice", "Customer of Doc");
            Assert.Equal($"1,1,Invoice,Doc,Doc.txt,{path},Doc,Customer of Doc", Csv(folder)[1]);
            Assert.Equal(new[] { Path.Combine(path, "Doc.txt") + "=d" }, Written(folder));
        }

        [Fact]
        public async Task Export_FailsOnAWrongPassword()
        {
            Use();

            // A password other than the default "secret" makes the vault layer throw a
            // COMException, which Export passes on to the caller.
            await Assert.ThrowsAsync<COMException>(() => Run(Request(NewFolder(), password: "wrong")));
        }

        private static async Task<(ExportResult, ExportRecord[])> Run(ExportRequest request, int? max = null)
        {
            // Enqueue serves as the report callback, keeping records in arrival order and
            // accepting additions from any thread.
            var records = new ConcurrentQueue<ExportRecord>();
            // max is the per-class file cap; null means no cap, as the first test's full output
            // shows.
            var result = await Exporter(new Settings(max)).Export(request, records.Enqueue, CancellationToken.None);
            return (result, records.ToArray());
        }

        private static string[] Csv(string folder)
        {
            return System.IO.File.ReadAllLines(Path.Combine(folder, "metadata.csv"));
        }

        /// <summary>
        /// The exported files as "relative path=content", in path order.
        /// </summary>
        private static string[] Written(string folder)
        {
            var files = Path.Combine(folder, "Files");
            // Ordinal sorting keeps the order independent of culture, and Substring drops the
            // Files folder and its separator to leave the relative path.
            return Directory.GetFiles(files, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => f.Substring(files.Length + 1) + "=" + System.IO.File.ReadAllText(f)).ToArray();
        }

        private static void AddClass(string path, int id, string name)
        {
            // Appends the class, with one required property definition of ID 0, to the first
            // server's first vault in the file Use wrote, so the next export sees it.
            var data = JObject.Parse(System.IO.File.ReadAllText(path));
            ((JArray)data["servers"][0]["vaults"][0]["classes"]).Add(JObject.FromObject(new { id, name, objectType = 0, propertyDefs = new[] { new { id = 0, required = true } } }));
            System.IO.File.WriteAllText(path, data.ToString());
        }

        /// <summary>
        /// GetMaximumFileCount returns the cap given to the constructor, and GetSetting returns
        /// null for every name.
        /// </summary>
        private class Settings : ISettingsRepo
        {
            private readonly int? max;

            public Settings(int? max)
            {
                this.max = max;
            }

            public int? GetMaximumFileCount()
            {
                return max;
            }

            public string GetSetting(string name)
            {
                return null;
            }
        }
    }
}
