using ReportOptions = MFilesExporter.Models.ExportSettings;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using MFilesExporter.Models;
using Squirrel;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Extends INotifyPropertyChanged so bound views can follow IsUpdatingEnabled and
    /// CurrentUpdateInfo.
    /// </summary>
    internal interface IAppUpdater : INotifyPropertyChanged
    {
        void UpdateApp ( ) ;
        /// <summary>
        /// Returns Squirrel's UpdateInfo for the latest check.
        /// </summary>
        Task < UpdateInfo > CheckForUpdates ( ) ;
        bool IsUpdatingEnabled { get; set; }
        UpdateInfo CurrentUpdateInfo { get; }
        void HandleSquirrelEvents();
    }

    internal interface IReportWriter
    {
        /// <summary>
        /// The caller owns the returned writer and passes it to WriteReport.
        /// </summary>
        TextWriter CreateWriter(ExportRequest request);
        Task WriteReport (TextWriter writer, ReportOptions options ) ;
    }

    /// <summary>
    /// Checks the update feed folder named by the setting UpdateFeed (relative to the program's
    /// folder) and applies the newest release from it.
    /// </summary>
    internal class AppUpdater : ViewModelBase, IAppUpdater
    {
        private readonly ISettingsRepo settings;
        private bool isUpdatingEnabled;
        private UpdateInfo currentUpdateInfo;

        public AppUpdater(ISettingsRepo settings)
        {
            this.settings = settings;
            isUpdatingEnabled = !string.IsNullOrEmpty(settings.GetSetting("UpdateFeed"));
        }

        public bool IsUpdatingEnabled
        {
            get => isUpdatingEnabled;
            set
            {
                if (isUpdatingEnabled != value)
                {
                    isUpdatingEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public UpdateInfo CurrentUpdateInfo
        {
            get => currentUpdateInfo;
            private set
            {
                if (currentUpdateInfo != value)
                {
                    currentUpdateInfo = value;
                    OnPropertyChanged();
                }
            }
        }

        private string FeedFolder()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.GetSetting("UpdateFeed"));
        }

        /// <summary>
        /// With updating disabled nothing is checked and the last result stays.
        /// </summary>
        public async Task<UpdateInfo> CheckForUpdates()
        {
            if (IsUpdatingEnabled)
            {
                using var manager = new UpdateManager(FeedFolder());
                CurrentUpdateInfo = await manager.CheckForUpdate();
            }
            return CurrentUpdateInfo;
        }

        public void UpdateApp()
        {
            using var manager = new UpdateManager(FeedFolder());
            // Run off the caller's context: the manager's awaits would otherwise resume on the UI
            // thread that this call blocks.
            Task.Run(() => manager.UpdateApp()).Wait();
        }

        public void HandleSquirrelEvents()
        {
            SquirrelAwareApp.HandleEvents();
        }
    }
}
