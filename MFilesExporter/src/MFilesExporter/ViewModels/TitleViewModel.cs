using MFilesExporter.Services;
using Squirrel;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// The view model for a Title view.
    /// </summary>
    internal class TitleViewModel
        : ViewModelBase
        , ITitleViewModel
    {
        private readonly IAppUpdater
            updateService;
        private bool
            isUpdateVisible;
        private bool
            canCheckForUpdates;
        private string
            newVersion;
        private readonly ICommand
            checkForUpdatesCommand;
        private readonly ICommand
            updateCommand;


        /// <summary>
        /// Determines whether update button is visible.
        /// </summary>
        public bool
            IsUpdateVisible
        {
            get => this.isUpdateVisible;
            set
            {
                if (this.isUpdateVisible != value)
                {
                    this.isUpdateVisible = value;
                    this.OnPropertyChanged(nameof(IsUpdateVisible));
                }
            }
        }


        /// <summary>
        /// Determines whether it is possible to check whether updates are available or whether the check is in progress.
        /// </summary>
        public bool
            CanCheckForUpdates
        {
            get => this.canCheckForUpdates;
            private set
            {
                if (this.canCheckForUpdates != value)
                {
                    this.canCheckForUpdates = value;
                    this.OnPropertyChanged(nameof(CanCheckForUpdates));
                }
            }
        }


        /// <summary>
        /// Displays the new version of the product if it is available.
        /// </summary>
        public string
            NewVersion
        {
            get => this.newVersion;
            set
            {
                if (this.newVersion != value)
                {
                    this.newVersion = value;
                    this.OnPropertyChanged(nameof(NewVersion));
                }
            }
        }


        /// <summary>
        /// Returns the command for checking whether the updates are available.
        /// </summary>
        public ICommand CheckCommand()
        {
            return this.checkForUpdatesCommand;
        }


        /// <summary>
        /// Contains the command to update the application.
        /// </summary>
        public ICommand
            UpdateCommand
        {
            get => this.updateCommand;
        }


        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public TitleViewModel(IAppUpdater updateService)
        {

            this.updateService = updateService;
            // Command availability follows CanCheckForUpdates, which stays false while a check
            // runs, preventing overlapping checks.
            this.checkForUpdatesCommand = new AsyncDelegateCommand(async _ => await CheckForUpdatesAsync(), this, nameof(CanCheckForUpdates));
            // The update command is enabled only while IsUpdateVisible is true, that is, while a
            // new version is known.
            this.updateCommand = new AsyncDelegateCommand(_ => this.ApplyUpdate(NewVersion), this, nameof(this.IsUpdateVisible));
            this.CanCheckForUpdates = true;
            this.updateService.PropertyChanged += this.OnSquirrelPropertyChanged;
            // Subscribes to its own notifications so IsUpdateVisible is derived from NewVersion in
            // one place.
            this.PropertyChanged += this.OnPropertyChanged;
            // Called after both subscriptions so update info already present on the service is
            // shown at start-up.
            this.OnCurrentUpdateInfoChanged();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NewVersion))
            {
                // A null version hides the update button; any non-null string, even an empty one,
                // shows it.
                this.IsUpdateVisible = this.NewVersion != null;
            }
        }

        private void OnSquirrelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(updateService.CurrentUpdateInfo))
            {
                this.OnCurrentUpdateInfoChanged();
            }
        }

        private void OnCurrentUpdateInfoChanged()
        {
            var
                updateInfo = updateService.CurrentUpdateInfo;
            // When the versions match, NewVersion is left as it was rather than cleared. If
            // updateInfo is null, both sides are null and the branch is skipped.
            if (updateInfo?.CurrentlyInstalledVersion?.Version?.Version != updateInfo?.FutureReleaseEntry.Version.Version)
            {
                this.NewVersion = updateInfo?.FutureReleaseEntry?.Version?.ToString();
            }
        }

        /// <summary>
        /// Updates the application when a new version is available.
        /// </summary>
        public void ApplyUpdate(string version)
        {
            // A null version means no update is known, so the call is skipped.
            if (version != null) updateService.UpdateApp();
        }
        /// <summary>
        /// Disables update button during the process of checking for new version, enables it afterwards.
        /// </summary>
        public async Task CheckForUpdatesAsync()
        {
            // Disabling the flag first also disables the check command for the whole await.
            this.CanCheckForUpdates = false;
            try
            {
                // Failures are swallowed so that a network or feed error cannot leave the flag
                // stuck at false; the result arrives only through the CurrentUpdateInfo
                // notification.
                await updateService.CheckForUpdates();
            }
            catch
            {
                // Ignore exceptions
            }
            this.CanCheckForUpdates = true;
        }
    }
}
