/*
 * Runs an export of vault objects into a CSV file and an output folder of downloaded files,
 * reporting each step through a progress callback. Export searches the vault in segments and looks
 * up each object's class. It then calls ExportFileAsync once per file, or once for a version
 * without files, using the latest version, the full history or a time range. ExportFileAsync
 * writes a CSV row, applies a per-class file limit held in an ObjectCounter that lasts the whole
 * run, then downloads included files and logs them. Execute wraps Export for command-line use and
 * maps its outcome to an exit code.
 */
using IDirectoryService = MFilesExporter.Services.IPathValidator;
using IVaultObjectSearchService = MFilesApi.Services.ISearchService;
using ObjectClass = MFilesApi.Models.ClassModel;
using MFilesApi.Factories;
using MFilesApi.Models;
using MFilesApi.Services;
using MFilesExporter.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MFilesExporter.Services
{
    class FileExporter : IExportService
    {
        // Data
        private readonly IVaultObjectSearchService searchService;
        /// <summary>
        /// Builds the export file factory from the full class list read during each Export run; it
        /// is invoked once per run.
        /// </summary>
        private readonly Func<IEnumerable<ObjectClass>, ExportFileFactory> createExportFileFactory;
        private readonly IFileDownloadService fileDownloadService;
        private readonly IVaultContextFactory vaultProvider;
        /// <summary>
        /// Builds the CSV exporter from the same class list, also once per Export run.
        /// </summary>
        private readonly Func<IEnumerable<ObjectClass>, CsvExporter> createCsvExporter;
        private readonly IClassService classService;

        private readonly IDirectoryService directoryService;
        private readonly ISettingsRepo settingsRepo;
        private readonly IExportLogService exportLogService;
        private readonly IObjectHistoryService historyService;
        private readonly IConsoleWriters consoleWriters;

        /// <summary>
        /// 匯出器建構子：注入所有需要的服務與虛擬檔建立工廠
        /// </summary>
        public FileExporter(
            IVaultObjectSearchService _searchService,
            Func<IEnumerable<ObjectClass>, ExportFileFactory> _createExportFileFactory,
            IFileDownloadService _fileDownloadService,
            IVaultContextFactory _vaultProvider,
            Func<IEnumerable<ObjectClass>, CsvExporter> _createCsvExporter,
            IClassService _classService,
            IDirectoryService _directoryService,
            ISettingsRepo _settingsRepo,
            IExportLogService _exportLogService,
            IObjectHistoryService _historyService,
            IConsoleWriters _consoleWriters)
        {
            searchService = _searchService;
            createExportFileFactory = _createExportFileFactory;
            fileDownloadService = _fileDownloadService;
            vaultProvider = _vaultProvider;
            createCsvExporter = _createCsvExporter;
            classService = _classService;

            directoryService = _directoryService;
            settingsRepo = _settingsRepo;
            exportLogService = _exportLogService;
            historyService = _historyService;
            consoleWriters = _consoleWriters;
        }

        // Factories

        private static Func<int> CreateCounter(int start)
        {
            // start is captured and post-incremented, so a counter created with 0 returns 0, 1, 2
            // on successive calls, and every factory given the same counter shares that one
            // sequence.
            return () => start++;
        }

        private static Func<DateTime> CreateClock()
        {
            // Reads local time on each call, so each record carries the time it was built rather
            // than the time the factory was made.
            return () => DateTime.Now;
        }

        private static Func<(IObjectVersionInfo fileModel, ObjectFileInfo sourceFile, ObjectClass classItem, ExportItemResult Result, string ResultText), ExportFileRecord> CreateResultRecordFactory(Func<int> counter, Func<DateTime> clock)
        {
            // Missing pieces get fixed fallbacks: a version with no source file yields an empty
            // file name, revision and file id of -1 and size 0, and a null class yields an empty
            // class name.
            return t =>
            {
                ExportFileRecord record = new ExportFileRecord { Time = clock() };
                record.Class = t.classItem?.Name ?? string.Empty;
                record.Title = t.fileModel.Title;
                record.SetDisplayName(t.fileModel.GetDisplayName());
                record.ObjectId = t.fileModel.ToObjectVer().Id;
                record.SetObjectVersion(t.fileModel.ToObjectVer().Version);
                record.ExportedFile = t.sourceFile?.FileName ?? string.Empty;
                record.Version = t.sourceFile?.GetRevision() ?? -1;
                record.FileId = t.sourceFile?.Id ?? -1;
                record.SetFileSize(t.sourceFile?.GetSize() ?? 0L);
                record.Result = t.Result;
                record.ResultText = t.ResultText;
                return record;
            };
        }

        private static Func<(string, string), ExportObjectRecord> CreateObjectEntryFactory(Func<int> counter, Func<DateTime> clock)
        {
            // Takes the next counter value and the current time on each call; because text entries
            // use the same counter, a message followed by an object entry get Ids 0 and 1.
            return t => CreateObjectEntry(counter(), clock(), t.Item1, t.Item2);
        }

        private static Func<string, ExportMessage> CreateTextEntryFactory(Func<int> counter, Func<DateTime> clock)
        {
            return text => CreateTextEntry(counter(), clock(), text);
        }

        private static ExportObjectRecord CreateObjectEntry(int id, DateTime time, string className, string title)
        {
            return new ExportObjectRecord { Id = id, Class = className, Title = title, Time = time };
        }

        private static ExportMessage CreateTextEntry(int id, DateTime time, string text)
        {
            return new ExportMessage { Id = id, Time = time, Text = text };
        }

        // Methods

        /// <summary>
        /// 非同步匯出物件或檔案的方法，執行於背景執行緒，避免 UI 阻塞。
        /// </summary>
        public async Task<ExportResult> Export(ExportRequest request, Action<ExportRecord> progress, CancellationToken ct)
        {
            // The whole run, including the blocking vault search and enumeration, executes on a
            // thread-pool thread, so progress callbacks are raised on that thread rather than on
            // the caller's.
            return await Task.Run(async () =>
            {
                var stopwatch = Stopwatch.StartNew();
                int objCount = 0;
                int fileCount = 0;
                int entryCount = 0;

                // 定義日誌記錄與狀態更新輔助函數
                Func<int> counter = CreateCounter(0);
                Func<DateTime> clock = CreateClock();
                var resultFactory = CreateResultRecordFactory(counter, clock);
                var entryFactory = CreateObjectEntryFactory(counter, clock);
                var textFactory = CreateTextEntryFactory(counter, clock);
                // One ObjectCounter spans the whole run, so the MaximumFileCount limit applies per
                // class across all objects and versions, not per object.
                var limits = new ObjectCounter();

                Action<string> RaiseTextEvent = (msg) => progress(textFactory(msg));
                Action<string, string> RaiseObjectEvent = (className, title) => progress(entryFactory((className, title)));
                Action<(IObjectVersionInfo fileModel, ObjectFileInfo sourceFile, ObjectClass classItem, ExportItemResult Result, string ResultText)> RaiseSourceFileEvent = t =>
                    progress(resultFactory(t));

                // Vault name, server and port come from the request's connection for the opening
                // message, before any vault context is created.
                RaiseTextEvent($"庫：{request.GetVaultConnection().Vault.Name} , 伺服器 : {request.GetVaultConnection().GetLoginArgs().Server} : {string.Format("{0}", request.GetVaultConnection().GetLoginArgs().Port)}" );
                
                IVaultContext vault =  this.vaultProvider.CreateVaultContext(request.GetVaultConnection()); // 建立連線服務
                RaiseTextEvent(string.Format("目標物件類型為:{0}，段落大小為: {1}", 
                    request.GetSearchType(),        
                    request.SegmentSize));

                // Class ids, deleted filter, search type and segment size all come from the
                // request.
                IEnumerable<IObjectVersionInfo> objs = 
                    this.searchService.SearchObjects(    // 分段模式，每次取一定數量的物件
                        vault,
                        request.GetClassIds(),
                        request.GetDeletedFilter(),
                        request.GetSearchType(),
                        request.SegmentSize);           //物件每次抓取之數量
                IEnumerable<ObjectClass> classes = this.classService.GetObjectClasses(vault); //列舉所有物件類別
                // ToDictionary throws if two classes share an Id; lookups below key on each
                // object's Class value.
                Dictionary<int, ObjectClass> classesDict = classes.ToDictionary(t => t.Id); //轉成字典方便查找
                CsvExporter csvExporter = this.createCsvExporter(classes);
                // The writer from Initialize is disposed when this block ends, after the final
                // flush and after the report is built.
                using (var textWriter = csvExporter.Initialize(request)) // 初始化 CSV 匯出器
                {
                    ExportFileFactory exportFileFactory = this.createExportFileFactory(classes);
                    // EnsureDirectory is called only when the path check returns false.
                    if (directoryService.IsValidPath(request.GetOutputFolder()) == false)  // 建立輸出資料夾
                    {
                        directoryService.EnsureDirectory(request.GetOutputFolder());
                    }

                    foreach (var targetObj in objs)
                    {
                        // Cancellation is checked once per object; a cancelled token throws out of
                        // Export, and the using block still disposes the writer.
                        ct.ThrowIfCancellationRequested();
                        // 取出物件類別
                        ObjectClass classItem = classesDict.TryGetValue(targetObj.Class, out var value)
                            ? value
                            : null;
                        RaiseTextEvent($"物件類型為 {targetObj.GetDisplayName()} ，取出物件類型，是否為 null ...");
                        RaiseObjectEvent(classItem?.Name ?? string.Empty, targetObj.Title);

                        // Objects whose class is not found are announced through both events but
                        // are not counted or exported.
                        if (classItem == null)
                        {
                            continue;
                        }

                        objCount++;

                        // Shared by all three version modes; it updates the closure counters per
                        // version, so in All or TimeRange mode the files of every listed version
                        // are counted.
                        Func<IObjectVersionInfo, Task> ExportObjectAsync = async (version) =>
                        {
                            fileCount += version.GetFiles()?.Count ?? 0;
                            // A version with no files still yields one CSV entry: 0 files adds 0
                            // to fileCount and 1 to entryCount, while 3 files add 3 to each.
                            entryCount += Math.Max(1, version.GetFiles()?.Count ?? 0);// 至少一個虛擬檔案條目

                            if (version.GetFiles() == null || version.GetFiles().Count == 0)
                            {
                                // A null sourceFile makes ExportFileAsync write a CSV-only row for
                                // the version.
                                await ExportFileAsync(vault, version, null, classItem, request,
                                    limits, csvExporter, exportFileFactory,
                                    textWriter, RaiseTextEvent, RaiseSourceFileEvent
                                );
                            }
                            else
                            {
                                foreach (var sourceFile in version.GetFiles())
                                {
                                    await ExportFileAsync(vault, version, sourceFile, classItem, request,
                                        limits, csvExporter, exportFileFactory,
                                        textWriter, RaiseTextEvent, RaiseSourceFileEvent
                                    );
                                }
                            }
                        };

                        // A mode other than these three leaves the object counted in objCount with
                        // nothing exported.
                        if (request.GetVersionSettings().Mode == ExportVersionMode.Latest)
                        {
                            await ExportObjectAsync(targetObj);
                        }
                        else if (request.GetVersionSettings().Mode == ExportVersionMode.All)
                        {
                            // Null bounds request the whole history; TimeRange passes From and
                            // Until instead.
                            foreach (var version in historyService.GetObjectHistory(vault, targetObj, null, null))
                            {
                                await ExportObjectAsync(version);
                            }
                        }
                        else if (request.GetVersionSettings().Mode == ExportVersionMode.TimeRange)
                        {
                            foreach (var version in historyService.GetObjectHistory(vault, targetObj, request.GetVersionSettings().From, request.GetVersionSettings().Until))
                            {
                                await ExportObjectAsync(version);
                            }
                        }
                    }

                    // Flushing before the closing messages gets the buffered CSV rows to the
                    // writer's target before the report is returned.
                    textWriter?.Flush();
                    
                    RaiseTextEvent("任務完成。");
                    stopwatch.Stop();
                    RaiseTextEvent(string.Format("總計耗時: {0}", stopwatch.Elapsed));

                    var report = new ExportResult
                    {
                        Duration = stopwatch.Elapsed,
                        FileCount = fileCount,
                        ObjectCount = objCount
                    };
                    report.SetEntryCount(entryCount);
                    return report;
                }
            });
        }

        /// <summary>
        /// With no request the window takes over; a request holding an argument error ends with
        /// InvalidArguments; otherwise the export runs here and writes its progress text to
        /// standard output.
        /// </summary>
        public async Task<ProcessResult> Execute(ExportRequest request, Func<ExportOutcome> takeOverPage)
        {
            var result = new ProcessResult();
            if (request == null)
            {
                // Export is not run here; the page's outcome alone decides the code, with Error
                // mapping to ExportFailed and any other outcome to Success.
                result.SetExitCode(takeOverPage() == ExportOutcome.Error ? ExitCode.ExportFailed : ExitCode.Success);
            }
            else if (request.Error != null)
            {
                consoleWriters.ErrorWriter().WriteLine(request.Error);
                result.SetExitCode(ExitCode.InvalidArguments);
            }
            else
            {
                try
                {
                    // Only ExportMessage items are printed, and object and file records are
                    // dropped; this path passes no cancellation.
                    await Export(request, p =>
                    {
                        if (p is ExportMessage message)
                        {
                            consoleWriters.OutWriter().WriteLine(message.Text);
                        }
                    }, CancellationToken.None);
                    result.SetExitCode(ExitCode.Success);
                }
                catch (Exception ex)
                {
                    // Exceptions escaping Export, such as from the search, class lookup or CSV
                    // setup, end as ExportFailed with only the message printed; per-file errors
                    // are handled inside ExportFileAsync and do not reach here.
                    consoleWriters.ErrorWriter().WriteLine(ex.Message);
                    result.SetExitCode(ExitCode.ExportFailed);
                }
            }
            return result;
        }

        /// <summary>
        /// 匯出單一物件版本的檔案：寫入 CSV，並視情況複製檔案至輸出資料夾
        /// </summary>
        private async Task ExportFileAsync(
            IVaultContext vault,
            IObjectVersionInfo fileModel,
            ObjectFileInfo sourceFile,
            ObjectClass classItem,
            ExportRequest request,
            ObjectCounter limits,
            CsvExporter csvExporter,
            ExportFileFactory exportFileFactory,
            System.IO.TextWriter textWriter,
            Action<string> RaiseTextEvent,
            Action<(
                IObjectVersionInfo fileModel,
                ObjectFileInfo sourceFile,
                ObjectClass classItem,
                ExportItemResult Result,
                string ResultText)> RaiseSourceFileEvent)
        {
            // Every outcome goes out twice: as a text message and as a file record carrying the
            // result.
            void Report(string text, ExportItemResult result, string resultText)
            {
                RaiseTextEvent(text);
                RaiseSourceFileEvent((fileModel, sourceFile, classItem, result, resultText));
            }

            bool shouldExport;
            // The limit counts every call for the class, including CSV-only entries for versions
            // without files; with a limit of 2, the third call for the same class gets count 3 and
            // is excluded.
            if (settingsRepo.GetMaximumFileCount().HasValue)
            {
                int count = limits.Increment(classItem);
                shouldExport = count <= settingsRepo.GetMaximumFileCount();
            }
            else
            {
                shouldExport = true;
            }

            // Any mode but Latest downloads the specific version passed in, matching the
            // history-driven loops in Export.
            DownloadContext downloadContext = request.GetVersionSettings().Mode == ExportVersionMode.Latest
                ? DownloadContext.LatestVersion
                : DownloadContext.SpecificVersion;
            try
            {
                // The row is built and written even when the file is excluded, and the inclusion
                // flag tells the factory which case applies.
                PropertyMap exportFile = exportFileFactory.Create(
                    vault,
                    fileModel,
                    sourceFile,
                    shouldExport ? FileInclusion.Include : FileInclusion.Exclude,
                    request.GetFolderTemplate(),
                    downloadContext
                );
                // 寫入 CSV 暫存區，另外加上執行狀態
                await csvExporter.WriteRowAsync(textWriter, exportFile);

                // Exclusion is tested before the null source check, so an over-limit version
                // without files reports Ignored rather than CsvOnly.
                if (shouldExport == false)
                {
                    Report($"已達使用者設定的最大匯出檔案數限制 (MaximumFileCount)，跳過匯出檔案: {fileModel.GetDisplayName()}", ExportItemResult.Ignored, "已跳過");
                }
                else if(sourceFile == null)
                {
                    Report($"虛擬檔案: {fileModel.GetDisplayName()}，寫入CSV", ExportItemResult.CsvOnly, "僅寫入CSV");
                }
                else
                {
                    //複製到指定資料夾
                    string keyName = Path.Combine(request.GetOutputFolder(), DictionaryExtensions.GetValueOrDefault<string, string>(exportFile.GetProperties(), "FilePath", string.Empty));
                    // The target path joins the output folder with the FilePath property of the
                    // built map, or is the folder alone when the map has no FilePath entry.
                    string copiedPath = this.fileDownloadService.DownloadFile(vault, fileModel, sourceFile, request.GetDownloadType(), keyName, downloadContext);
                    
                    //log
                    this.exportLogService.LogExportedFile(copiedPath, Path.GetExtension(sourceFile.FileName), sourceFile.GetModifiedUtc());
                    
                    Report($"檔案已匯出至: {copiedPath}", ExportItemResult.Success, "成功");
                }
            }
            catch (Exception ex)
            {
                // Errors from building, writing, downloading or logging are reported per item and
                // swallowed, so one failing file does not stop the run; a failure before
                // WriteRowAsync completes can leave that item without a CSV row.
                Report(string.Format("錯誤: {0} 的檔案 ID: {1} -> {2}", fileModel.GetDisplayName(), sourceFile?.Id, ex), ExportItemResult.Error, "錯誤");
            }
        }

        /// <summary>
        /// Per-run tally of ExportFileAsync calls per class, keyed by the ObjectClass instance
        /// taken from the class dictionary, so each class uses one key throughout a run.
        /// </summary>
        private class ObjectCounter
        {
            private readonly Dictionary<ObjectClass, int> counts;

            public ObjectCounter()
            {
                counts = new Dictionary<ObjectClass, int>();
            }

            public int Increment(ObjectClass classItem)
            {
                int count;
                // TryGetValue leaves count at 0 for a class not seen before, so the first call for
                // a class returns 1.
                counts.TryGetValue(classItem, out count);
                counts[classItem] = count + 1;
                return counts[classItem];
            }
        }
    }
}
