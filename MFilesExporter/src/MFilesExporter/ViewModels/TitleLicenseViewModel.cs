/*
 * Shows the license holder's name and validation state as title text, and offers a command that
 * asks the license presenter to show license details. The text is computed once in the constructor
 * and recomputed whenever the presenter reports a LicenseModel change, with that update passed to
 * Post rather than set directly.
 */
using License = MFilesExporter.Models.ProductLicense;
using LicenseService = MFilesExporter.Services.ILicensePresenter;
using MFilesExporter.Models;
using MFilesExporter.Services;
using System.ComponentModel;
using System.Windows.Input;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// The view model for a Title license view.
    /// </summary>
    internal class TitleLicenseViewModel
        : ViewModelBase
        , ITitleLicenseViewModel
    {
        private readonly ICommand
            showLicenseCommand;
        private string
            text;


        /// <summary>
        /// Provides a command to display the window with user license details.
        /// </summary>
        public ICommand
            ShowLicenseCommand
        {
            get => this.showLicenseCommand;
        }


        /// <summary>
        /// License text.
        /// </summary>
        public string
            Text
        {
            get => this.text;
            private set
            {
                if (this.text != value)
                {
                    this.text = value;
                    this.OnPropertyChanged(nameof(Text));
                }
            }
        }


        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public TitleLicenseViewModel(LicenseService licenseService)
        {
            // The command can always execute; it only sets the presenter's IsLicenseVisible flag
            // and leaves the display of details to the presenter.
            this.showLicenseCommand = new RelayCommand(_ => licenseService.IsLicenseVisible = true, _ => true);
            // Writes the field, not the property, so no change notification is raised during
            // construction.
            this.text = this.GetLicenseText(licenseService.LicenseModel);
            licenseService.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(LicenseService.LicenseModel))
                {
                    this.Post(() =>
                        this.Text = this.GetLicenseText(licenseService.LicenseModel));
                }
            };
        }

        private string GetLicenseText(License licenseModel)
        {
            // For example, a Valid model named X shows just X, an Unknown one shows "X - License
            // is not verified.", and any other state shows the literal Unknown without the name.
            switch (licenseModel.State)
            {
                case ValidationResult.Unknown:
                    return $"{licenseModel.Name} - License is not verified.";
                case ValidationResult.Valid:
                    return licenseModel.Name;
                default:
                    return "Unknown";
            }
        }
    }
}
