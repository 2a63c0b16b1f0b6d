using LicenseService = MFilesExporter.Services.ILicensePresenter;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Services;
using Newtonsoft.Json;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// The view model for the license view.
    /// </summary>
    internal class LicenseViewModel
        : ViewModelBase
        , ILicenseViewModel
    {
        #region Data members

        /// <summary>
        /// Backing field for <see cref="Name"/>.
        /// </summary>
        private string name;

        /// <summary>
        /// Backing field for <see cref="LicenseKey"/>.
        /// </summary>
        private string licenseKey;

        /// <summary>
        /// Backing field for <see cref="License"/>.
        /// </summary>
        private string license;

        /// <summary>
        /// Backing field for <see cref="IsVisible"/>.
        /// </summary>
        private bool isVisible;

        /// <summary>
        /// Backing field for <see cref="CurrentVersion"/>.
        /// </summary>
        private string currentVersion;

        /// <summary>
        /// Backing field for <see cref="ReleaseDate"/>.
        /// </summary>
        private DateTime releaseDate;

        /// <summary>
        /// Backing field for <see cref="State"/>.
        /// </summary>
        private ValidationResult state;

        /// <summary>
        /// Backing field for <see cref="ValidUntil"/>.
        /// </summary>
        private DateTime? validUntil;

        /// <summary>
        /// Backing field for <see cref="CanDownloadLicense"/>.
        /// </summary>
        private bool canDownloadLicense;

        /// <summary>
        /// Backing field for <see cref="IsDownloadingLicense"/>.
        /// </summary>
        private bool isDownloadingLicense;

        /// <summary>
        /// Backing field for <see cref="IsLicenseKeyFormatValid"/>.
        /// </summary>
        private bool isLicenseKeyFormatValid;

        /// <summary>
        /// Backing field for <see cref="OkCommand"/>.
        /// </summary>
        private readonly ICommand okCommand;

        /// <summary>
        /// Backing field for <see cref="CancelCommand"/>.
        /// </summary>
        private readonly ICommand cancelCommand;

        /// <summary>
        /// Backing field for <see cref="GetViewLicenseCommand"/>.
        /// </summary>
        private readonly ICommand viewLicenseCommand;

        /// <summary>
        /// Backing field for <see cref="GetOpenLicensePageCommand"/>.
        /// </summary>
        private readonly ICommand openLicensePageCommand;

        /// <summary>
        /// Backing field for <see cref="DownloadLicenseCommand"/>.
        /// </summary>
        private readonly ICommand downloadLicenseCommand;

        /// <summary>
        /// The license service.
        /// </summary>
        private readonly ILicenseService licenseService;

        #endregion

        #region Public properties

        /// <see cref="ILicenseViewModel.Name"/>
        public string Name
        {
            get => this.name;

            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.LicenseKey"/>
        public string LicenseKey
        {
            get => this.licenseKey;

            set
            {
                if (this.licenseKey != value)
                {
                    this.licenseKey = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.License"/>
        public string License
        {
            get => this.license;

            set
            {
                if (this.license != value)
                {
                    this.license = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.IsVisible"/>
        public bool IsVisible
        {
            get => this.isVisible;

            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.CurrentVersion"/>
        public string CurrentVersion
        {
            get => this.currentVersion;

            set
            {
                if (this.currentVersion != value)
                {
                    this.currentVersion = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.ReleaseDate"/>
        public DateTime ReleaseDate
        {
            get => this.releaseDate;

            set
            {
                if (this.releaseDate != value)
                {
                    this.releaseDate = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.State"/>
        public ValidationResult State
        {
            get => this.state;

            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.ValidUntil"/>
        public DateTime? ValidUntil
        {
            get => this.validUntil;

            set
            {
                if (this.validUntil != value)
                {
                    this.validUntil = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.CanDownloadLicense"/>
        public bool CanDownloadLicense
        {
            get => this.canDownloadLicense;

            set
            {
                if (this.canDownloadLicense != value)
                {
                    this.canDownloadLicense = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.IsDownloadingLicense"/>
        public bool IsDownloadingLicense
        {
            get => this.isDownloadingLicense;

            set
            {
                if (this.isDownloadingLicense != value)
                {
                    this.isDownloadingLicense = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.IsLicenseKeyFormatValid"/>
        public bool IsLicenseKeyFormatValid
        {
            get => this.isLicenseKeyFormatValid;

            set
            {
                if (this.isLicenseKeyFormatValid != value)
                {
                    this.isLicenseKeyFormatValid = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <see cref="ILicenseViewModel.OkCommand"/>
        public ICommand OkCommand => this.okCommand;

        /// <see cref="ILicenseViewModel.CancelCommand"/>
        public ICommand CancelCommand => this.cancelCommand;

        /// <summary>
        /// Gets the command that opens the purchase page.
        /// </summary>
        /// <returns>The command.</returns>
        public ICommand GetViewLicenseCommand() => this.viewLicenseCommand;

        /// <summary>
        /// Gets the command that opens the support page.
        /// </summary>
        /// <returns>The command.</returns>
        public ICommand GetOpenLicensePageCommand() => this.openLicensePageCommand;

        /// <see cref="ILicenseViewModel.DownloadLicenseCommand"/>
        public ICommand DownloadLicenseCommand => this.downloadLicenseCommand;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="licenseService">The license service.</param>
        /// <param name="licenseDialog">The service that holds the license of the application.</param>
        /// <param name="urlFactory">The builder of the web page addresses.</param>
        /// <param name="versionInfo">The program's version and build date.</param>
        public LicenseViewModel(ILicenseService licenseService, LicenseService licenseDialog, IUrlBuilder urlFactory, IVersionInfo versionInfo)
        {
            this.CurrentVersion = versionInfo.Version();
            this.ReleaseDate = versionInfo.GetBuildDate();
            // The handlers hold references to this view model and to the license service.
            // Subscribing to licenseDialog.PropertyChanged ties this view model's lifetime to that
            // service.
            LicenseCommandHandlers handlers = new LicenseCommandHandlers(this, licenseDialog, urlFactory);
            this.okCommand = new RelayCommand(handlers.OnApplyLicense, _ => true);
            this.cancelCommand = new RelayCommand(handlers.CancelCommandHandler, _ => true);
            this.viewLicenseCommand = new RelayCommand(handlers.OpenPurchasePage, _ => true);
            this.openLicensePageCommand = new RelayCommand(handlers.OpenSupportPage, _ => true);
            this.downloadLicenseCommand = new AsyncDelegateCommand(handlers.DownloadLicense, this, nameof(this.CanDownloadLicense));
            this.licenseService = licenseService;
            // Self-subscription drives the dependent properties: a key edit feeds the format
            // check, which feeds CanDownloadLicense. Setting License rebuilds the whole model.
            this.PropertyChanged += handlers.OnLicensePropertyChanged;
            licenseDialog.PropertyChanged += handlers.OnDialogPropertyChanged;
        }

        /// <summary>
        /// Serializes the license response.
        /// </summary>
        /// <param name="licenseResponse">The license response.</param>
        /// <returns>
        /// Returns the json response suitable for <see cref="License"/>,
        /// or an empty string if serialization fails.
        /// </returns>
        private string SerializeLicenseResponse(LicenseResponseModel licenseResponse)
        {
            // Serialization failures map to an empty string instead of throwing. A null response
            // serializes to the JSON text null, not to an empty string.
            return AsyncHelpers.MatchResult(AsyncHelpers.RunAsTask(() => JsonConvert.SerializeObject(licenseResponse)),
                s => s,
                ex => string.Empty);
        }

        #region Private methods

        /// <summary>
        /// Checks if license key is valid.
        /// </summary>
        /// <param name="licenseKey">The key.</param>
        /// <returns>True if valid, false otherwise.</returns>
        private bool IsKeyValid(string licenseKey)
        {
            // A key is 35 characters with dashes at positions 8, 17 and 26, which gives four
            // groups of eight characters. Only the length and the dash positions are checked, not
            // the other characters. A null key throws here.
            return licenseKey.Length == 35
                   && licenseKey[8] == '-'
                   && licenseKey[17] == '-'
                   && licenseKey[26] == '-';
        }

        /// <summary>
        /// Updates this view model from the given license model.
        /// </summary>
        /// <param name="licenseModel">The license model.</param>
        private void UpdateViewModel(Models.ProductLicense licenseModel)
        {
            // Each assignment raises PropertyChanged. Setting LicenseKey re-runs the format check,
            // and setting License re-enters OnLicensePropertyChanged, which calls CreateLicense
            // and this method again. The recursion ends only once the values stop changing.
            this.LicenseKey = licenseModel.LicenseKey;
            this.License = licenseModel.License;
            this.Name = licenseModel.Name;
            this.State = licenseModel.State;
            this.ValidUntil = licenseModel.GetExpiryDate();
        }

        #endregion

        /// <summary>
        /// Handles the commands and property changes of the license view.
        /// </summary>
        private sealed class LicenseCommandHandlers
        {
            /// <summary>
            /// The service that holds the license of the application.
            /// </summary>
            private readonly LicenseService licenseDialog;

            /// <summary>
            /// The view model the handlers work on.
            /// </summary>
            private readonly LicenseViewModel owner;

            /// <summary>
            /// The builder of the web page addresses.
            /// </summary>
            private readonly IUrlBuilder urlFactory;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="owner">The view model the handlers work on.</param>
            /// <param name="licenseDialog">The service that holds the license of the application.</param>
            /// <param name="urlFactory">The builder of the web page addresses.</param>
            public LicenseCommandHandlers(LicenseViewModel owner, LicenseService licenseDialog, IUrlBuilder urlFactory)
            {
                this.owner = owner;
                this.licenseDialog = licenseDialog;
                this.urlFactory = urlFactory;
            }

            /// <summary>
            /// Handler for <see cref="OkCommand"/>.
            /// </summary>
            /// <param name="e">Arguments.</param>
            internal void OnApplyLicense(object e)
            {
                // The license text currently in the view is applied, not a freshly downloaded one.
                // Hiding the view afterwards also flows back through OnDialogPropertyChanged to
                // IsVisible.
                this.licenseDialog.ApplyLicense(this.owner.License);
                this.licenseDialog.IsLicenseVisible = false;
            }

            /// <summary>
            /// Handler for <see cref="CancelCommand"/>.
            /// </summary>
            /// <param name="e">Arguments.</param>
            internal void CancelCommandHandler(object e)
            {
                this.licenseDialog.IsLicenseVisible = false;
            }

            /// <summary>
            /// Handler for <see cref="GetViewLicenseCommand"/>
            /// </summary>
            /// <param name="e">Arguments.</param>
            internal void OpenPurchasePage(object e)
            {
                try
                {
                    // A failure to launch the browser is deliberately ignored.
                    Process.Start(this.urlFactory.GetPolicyUrl());
                }
                catch
                {
                }
            }

            /// <summary>
            /// Handler for <see cref="GetOpenLicensePageCommand"/>
            /// </summary>
            /// <param name="e">Arguments.</param>
            internal void OpenSupportPage(object e)
            {
                try
                {
                    Process.Start(this.urlFactory.GetReportPolicyUrl());
                }
                catch
                {
                }
            }

            /// <summary>
            /// Handler for <see cref="DownloadLicenseCommand"/>
            /// </summary>
            /// <param name="e">Arguments.</param>
            internal async void DownloadLicense(object e)
            {
                // The busy flag also disables download through CanDownloadLicense while the
                // request runs, which prevents parallel requests from the same view.
                this.owner.IsDownloadingLicense = true;
                LicenseResponseModel licenseResponse;

                try
                {
                    licenseResponse =
                        await this.owner.licenseService.FetchLicenseAsync(this.owner.LicenseKey);
                }
                catch (Exception)
                {
                    // A failed request becomes a null response, so the serialized result replaces
                    // any previous License text rather than keeping it.
                    licenseResponse = null;
                }

                this.owner.License = this.owner.SerializeLicenseResponse(licenseResponse);
                // This runs after License is set, so the rebuilt license model is in place before
                // download is enabled again. Because it is async void, any exception thrown after
                // the await would be unobserved by the caller.
                this.owner.IsDownloadingLicense = false;
            }

            /// <summary>
            /// Updates the view model when the license of the application changes.
            /// </summary>
            /// <param name="sender">The sender of the event.</param>
            /// <param name="e">The event arguments.</param>
            internal void OnDialogPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(LicenseService.IsLicenseVisible))
                {
                    // Visibility is mirrored from the service. This ends the handling so that a
                    // visibility change is never also treated as a model change.
                    this.owner.IsVisible = this.licenseDialog.IsLicenseVisible;
                    return;
                }

                if (e.PropertyName == nameof(LicenseService.LicenseModel))
                {
                    this.owner.UpdateViewModel(this.licenseDialog.LicenseModel);
                }
            }

            /// <summary>
            /// Updates dependent properties of the view model when one of its properties changes.
            /// </summary>
            /// <param name="sender">The sender of the event.</param>
            /// <param name="e">The event arguments.</param>
            internal void OnLicensePropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(LicenseViewModel.IsVisible))
                {
                    if (this.owner.IsVisible)
                    {
                        // The view is refreshed from the service only when it becomes visible.
                        // Edits made while it was hidden are overwritten on the next show.
                        this.owner.UpdateViewModel(this.licenseDialog.LicenseModel);
                    }

                    return;
                }

                if (e.PropertyName == nameof(LicenseViewModel.License))
                {
                    // Any change to License, whether typed, downloaded or set by UpdateViewModel,
                    // rebuilds the model from the current text and key.
                    Models.ProductLicense licenseModel = this.licenseDialog.CreateLicense(this.owner.License, this.owner.LicenseKey);
                    this.owner.UpdateViewModel(licenseModel);
                    return;
                }

                if (e.PropertyName == nameof(LicenseViewModel.LicenseKey))
                {
                    this.owner.IsLicenseKeyFormatValid = this.owner.IsKeyValid(this.owner.LicenseKey);
                    return;
                }

                if (e.PropertyName == nameof(LicenseViewModel.IsLicenseKeyFormatValid)
                    || e.PropertyName == nameof(LicenseViewModel.IsDownloadingLicense))
                {
                    // Download is possible only with a well-formed key and no download in
                    // progress. Both inputs trigger a recompute, so the flag never goes stale.
                    this.owner.CanDownloadLicense = !this.owner.IsDownloadingLicense && this.owner.IsLicenseKeyFormatValid;
                }
            }
        }
    }
}
