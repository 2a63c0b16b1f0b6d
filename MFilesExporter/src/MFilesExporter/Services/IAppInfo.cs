using System;

namespace MFilesExporter.Services
{
    /// <summary>
    /// The program's version and the current time.
    /// </summary>
    internal interface IAppInfo
    {
        string GetVersion();
        DateTime GetCurrentTime();
    }

    internal interface IVersionInfo
    {
        DateTime GetBuildDate();
        string Version();
    }

    internal interface IClock
    {
        DateTime GetUtcNow();
    }
}
