using System;

namespace MFilesExporter.Services
{
    internal class ApplicationEnviroment : IAppInfo
    {
        private readonly IVersionInfo versionInfo;
        private readonly IClock clock;

        public ApplicationEnviroment(IVersionInfo versionInfo, IClock clock)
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
