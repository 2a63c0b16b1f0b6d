// Stand-in for the Squirrel update framework: an update manager over a local feed folder whose
// RELEASES file lists one package a line as "<sha1> <Name>-<version>-full.nupkg <size>".
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Squirrel
{
    public class UpdateManager : IDisposable
    {
        private readonly string feedFolder;

        public UpdateManager(string urlOrPath)
        {
            feedFolder = urlOrPath;
        }

        /// <summary>
        /// The installed version is the running program's; the future one is the newest in the feed.
        /// </summary>
        public Task<UpdateInfo> CheckForUpdate()
        {
            return Task.Run(() =>
            {
                var installed = new ReleaseEntry(null, new SemanticVersion(Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0)));
                var newest = File.ReadAllLines(Path.Combine(feedFolder, "RELEASES"))
                    .Where(line => !string.IsNullOrWhiteSpace(line))
                    .Select(ReleaseEntry.ParseLine)
                    .OrderByDescending(e => e.Version.Version)
                    .FirstOrDefault();
                return new UpdateInfo(installed, newest == null || newest.Version.Version <= installed.Version.Version ? installed : newest);
            });
        }

        /// <summary>
        /// Copies the newest package from the feed into the "packages" folder beside the program.
        /// </summary>
        public async Task<ReleaseEntry> UpdateApp()
        {
            var info = await CheckForUpdate();
            var future = info.FutureReleaseEntry;
            if (future.Filename == null)
            {
                return null;
            }
            var target = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages");
            Directory.CreateDirectory(target);
            File.Copy(Path.Combine(feedFolder, future.Filename), Path.Combine(target, future.Filename), true);
            return future;
        }

        public void Dispose()
        {
        }
    }
}
