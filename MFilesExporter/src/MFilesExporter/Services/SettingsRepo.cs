using System.Configuration;

namespace MFilesExporter.Services
{
    internal interface ISettingsRepo
    {
        int? GetMaximumFileCount();
        string GetSetting(string name);
    }

    /// <summary>
    /// Reads the program's settings (appSettings of its configuration file); MaximumFileCount caps
    /// the files exported per class, and no value means no cap.
    /// </summary>
    internal class SettingsRepo : ISettingsRepo
    {
        public string GetSetting(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }

        public int? GetMaximumFileCount()
        {
            var value = GetSetting("MaximumFileCount");
            return string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value);
        }
    }
}
