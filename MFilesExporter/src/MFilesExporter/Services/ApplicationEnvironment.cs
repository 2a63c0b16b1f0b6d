/*
 * Answers the IAppInfo questions by passing each call to the injected version source and clock, so
 * the current time is the clock's UTC value, not local time.
 */
using System;

namespace MFilesExporter.Services
{
    internal class ApplicationEnvironment : IAppInfo
    {
        private readonly IVersionInfo versionInfo;
        private readonly IClock clock;

        public ApplicationEnvironment(IVersionInfo versionInfo, IClock clock)
        {
            this.versionInfo = versionInfo;
            this.clock = clock;
        }

        public string GetVersion()
        {
            return versionInfo.Version();
        }

        public DateTime GetCurrentTime()
        {
            return clock.GetUtcNow();
        }
    }
}
