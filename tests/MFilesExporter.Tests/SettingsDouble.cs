using MFilesExporter.Services;

namespace MFilesExporter.Tests
{
    /// <summary>
    /// Settings with one named value in place of the program's App.config.
    /// </summary>
    internal class SettingsDouble : ISettingsRepo
    {
        private readonly string name;
        private readonly string value;

        public SettingsDouble(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public int? GetMaximumFileCount() => null;

        public string GetSetting(string name) => name == this.name ? value : null;
    }
}
