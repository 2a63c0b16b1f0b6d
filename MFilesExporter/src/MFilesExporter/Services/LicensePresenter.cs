/*
 * Holds the current product license for binding and raises a change notification when it is
 * replaced. The stored key text is itself parsed as a JSON license response and then mapped into
 * license info. A parse failure, a mapping failure or a reply with no license produces an
 * "Unknown" license instead. The constructor loads the stored key; ApplyLicense starts saving a
 * new key and replaces the model straight away. The aliases at the top rename the repository,
 * mapper and model types used here.
 */
using ILicenseInfoFactory = MFilesExporter.Factories.ILicenseResponseMapper;
using ILicenseRepository = MFilesExporter.Repositories.IFileRepository;
using License = MFilesExporter.Models.ProductLicense;
using LicenseResult = MFilesExporter.Models.LicenseInfo;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Repositories;
using Newtonsoft.Json;
using Serilog;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace MFilesExporter.Services
{
    internal class LicensePresenter : ViewModelBase, ILicensePresenter, INotifyPropertyChanged
    {
        private License _licenseModel;
        private bool _isLicenseVisible;
        private readonly IAppInfo _platform;
        private readonly ILicenseRepository _licenseKeyRepository;
        private readonly ILicenseInfoFactory _publicKeyFactory;
        private readonly ILogger _logger;

        public License LicenseModel
        {
            get => _licenseModel;
            set
            {
                // The change event is raised only when != reports a difference, so assigning the
                // same value again raises nothing.
                if (_licenseModel != value)
                {
                    _licenseModel = value;
                    OnPropertyChanged("LicenseModel");
                }
            }
        }

        public bool IsLicenseVisible
        {
            get => _isLicenseVisible;
            set
            {
                if (_isLicenseVisible != value)
                {
                    _isLicenseVisible = value;
                    OnPropertyChanged("IsLicenseVisible");
                }
            }
        }
        public LicensePresenter(IAppInfo platform, ILicenseRepository licenseKeyRepository, ILicenseInfoFactory publicKeyFactory, ILogger logger)
        {
            _platform = platform;
            _licenseKeyRepository = licenseKeyRepository;
            _publicKeyFactory = publicKeyFactory;
            _logger = logger;
            // The initial license comes from the stored key. If loading fails, the exception
            // overload of UnknownLicense supplies a license with an empty key and email.
            _licenseModel = AsyncHelpers.MatchResult(CreateLicenseAsync(), (t) => t, UnknownLicense);
        }

        private License UnknownLicense(string licenseKey, string email)
        {
            // Built from "Unknown", the given email and key, the default expiration date, the
            // current time and false for validity.
            return new License("Unknown", email, licenseKey, default, _platform.GetCurrentTime(), false);
        }

        private LicenseResponseModel GetLicenseResponse(string licenseKey)
        {
            // A JSON parse failure yields null rather than an exception, so CreateLicense can fall
            // back to the unknown license.
            var task = AsyncHelpers.RunAsTask(() => JsonConvert.DeserializeObject<LicenseResponseModel>(licenseKey));
            return AsyncHelpers.MatchResult(task, t => t, (ex) => null);
        }

        public License CreateLicense(string licenseKey, string email)
        {
            var response = GetLicenseResponse(licenseKey);
            var now = _platform.GetCurrentTime();
            // JSON "null" also deserializes to null and so falls through to the unknown license, as
            // does a reply that holds no licence: the mapper throws on it or reads none.
            LicenseResult licenseJson = response == null ? null
                : AsyncHelpers.MatchResult(AsyncHelpers.RunAsTask(() => _publicKeyFactory.MapLicenseResponse(response)), t => t, (ex) => null);
            if (licenseJson?.License != null)
            {
                // The email and key come from the reply, the raw stored text is kept alongside
                // them, and validity is taken from IsValid.
                return new License(licenseJson.License.Email, licenseJson.License.LicenseKey, licenseKey, new DateTime?(licenseJson.License.ExpirationDate), now, licenseJson.IsValid);
            }
            return UnknownLicense(licenseKey, email);
        }

        private async Task<License> CreateLicenseAsync()
        {
            string licenseKey = await _licenseKeyRepository.ReadContentAsync();
            // The stored content is passed as the key, with an empty email.
            return CreateLicense(licenseKey, string.Empty);
        }

        public void ApplyLicense(string licenseKey)
        {
            // The write is started but not awaited, and a failure is only logged. LicenseModel is
            // replaced at once, whether or not the write later succeeds.
            AsyncHelpers.SubscribeCompletion(_licenseKeyRepository.WriteContentAsync(licenseKey), () => { }, HandleException);
            LicenseModel = CreateLicense(licenseKey, string.Empty);
        }

        private License UnknownLicense(Exception ex)
        {
            // The exception is ignored here; it only selects the unknown license with an empty key
            // and email.
            return UnknownLicense(string.Empty, string.Empty);
        }

        private void HandleException(Exception ex)
        {
            // Write failures are logged with the fixed message "SetLicenseKey".
            _logger.Error(ex, "SetLicenseKey");
        }
    }
}
