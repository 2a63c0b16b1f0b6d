// Stand-in for the Squirrel update framework: the result of an update check.
namespace Squirrel
{
    public class UpdateInfo
    {
        public UpdateInfo(ReleaseEntry currentlyInstalledVersion, ReleaseEntry futureReleaseEntry)
        {
            CurrentlyInstalledVersion = currentlyInstalledVersion;
            FutureReleaseEntry = futureReleaseEntry;
        }

        public ReleaseEntry CurrentlyInstalledVersion { get; }

        public ReleaseEntry FutureReleaseEntry { get; }
    }
}
