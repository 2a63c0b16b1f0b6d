/*
 * Reports the build date without its time of day. Also reports the informational version of the
 * assembly holding this code, or an empty string when that attribute is absent.
 */
using System;
using System.Reflection;

namespace MFilesExporter.Services
{
    internal class VersionInfo : IVersionInfo
    {
        public DateTime GetBuildDate()
        {
            var date = BuildDate.BuildTimestamp.BuildDate;
            return date.Date;
        }

        public string Version()
        {
            string infoVer =
                Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>()?
                .InformationalVersion;
            return infoVer ?? string.Empty;
        }
    }
}
