/*
 * Tests the licence path from pasted or downloaded text to the LicensePresenter holder, the
 * licence and title view models, and the copy stored on disk. Holder builds a presenter as the
 * container does, with Mono's data folder redirected for each test. View builds a LicenseViewModel
 * over that holder, with its portal URL taken from SettingsDouble. The licence is signed with a
 * throwaway RSA key, so it parses but never verifies. The tests check what is shown, applied and
 * stored for valid, malformed and empty texts, for key formats and for a failed download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Repositories;
using MFilesExporter.Services;
using MFilesExporter.ViewModels;
using Newtonsoft.Json;
using Serilog;
using Xunit;

namespace MFilesExporter.Tests
{
    public class LicenseTests
    {
        private const string Key = "AAAAAAAA-BBBBBBBB-CCCCCCCC-DDDDDDDD";
        private const string Email = "anna@example.com";
        /// <summary>
        /// Built once for the class, so every test shares the same signed text.
        /// </summary>
        private static readonly string Licence = SignedLicence();
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own data folder.
        /// </summary>
        private readonly string dataHome = TestVault.NewFolder();

        /// <summary>
        /// The holder as the container builds it. Mono takes LocalApplicationData from
        /// XDG_DATA_HOME, so the key is stored in this test's own folder; with no synchronization
        /// context the view models apply posted changes at once.
        /// </summary>
        private LicensePresenter Holder()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            SynchronizationContext.SetSynchronizationContext(null);
            return new LicensePresenter(new ApplicationEnvironment(new VersionInfo(), new SystemClock()), new LocalFileRepository(),
                new LicenseResponseMapper(new SignatureVerifier()), new LoggerConfiguration().CreateLogger());
        }

        private static LicenseViewModel View(ILicensePresenter holder, string portal = null)
        {
            var urls = new UrlBuilder(new SettingsDouble("LicensePortalUrl", portal));
            return new LicenseViewModel(new LicenseService(urls), holder, urls, new VersionInfo());
        }

        /// <summary>
        /// A licence as the portal sends it, but signed with a fresh key of the test's own, so the
        /// program's public key does not verify it.
        /// </summary>
        private static string SignedLicence()
        {
            var licence = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(
                new DownloadLicenseModel { Email = Email, LicenseKey = Key, ExpirationDate = new DateTime(2030, 1, 1) }));
            // A new 2048-bit key is made on each run; the licence JSON is signed with SHA-256 and
            // PKCS#1 padding, and the response carries both the raw bytes and the signature.
            using var rsa = new RSACryptoServiceProvider(2048);
            var signature = rsa.SignData(licence, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return JsonConvert.SerializeObject(new LicenseResponseModel { License = licence, Signature = signature });
        }

        [Fact]
        public void PastedLicenceIsAppliedStoredAndShownAsNotVerified()
        {
            var holder = Holder();
            var title = new TitleLicenseViewModel(holder);
            var view = View(holder);
            title.ShowLicenseCommand.Execute(null);
            view.License = Licence;
            view.OkCommand.Execute(null);
            // The title starts with the licence's email, and the suffix comes from the signature
            // failing against the program's key, which also leaves the state Unknown.
            Assert.Equal(Email + " - License is not verified.", title.Text);
            Assert.Equal(ValidationResult.Unknown, holder.LicenseModel.State);
            Assert.False(view.IsVisible);
            // The applied text is written unchanged to the file named application.log under the
            // MFilesExporter folder of the redirected data home.
            Assert.Equal(Licence, File.ReadAllText(Path.Combine(dataHome, "MFilesExporter", "application.log")));
        }

        [Fact]
        public void MalformedLicenceTextGivesTheUnknownLicence()
        {
            var view = View(Holder());
            // Setting a valid licence first fills LicenseKey. The malformed text then resets the
            // name, state and expiry but leaves the key as it was.
            view.License = Licence;
            view.License = "{ not json";
            Assert.Equal("Unknown", view.Name);
            Assert.Equal(ValidationResult.Unknown, view.State);
            Assert.Null(view.ValidUntil);
            Assert.Equal(Key, view.LicenseKey);
        }

        /// <summary>
        /// JSON with no licence in it, and licence bytes that are not a licence.
        /// </summary>
        [Theory]
        [InlineData("{}")]
        [InlineData("{\"License\":\"bm90IGEgbGljZW5jZQ==\",\"Signature\":\"AA==\"}")]
        public void TextThatHoldsNoLicenceIsAppliedAsTheUnknownLicence(string text)
        {
            var holder = Holder();
            var view = View(holder);
            view.License = text;
            Assert.Equal(("Unknown", ValidationResult.Unknown), (view.Name, view.State));
            // OK applies the text even though it holds no licence, and the holder then shows the
            // same unknown licence as the view.
            view.OkCommand.Execute(null);
            Assert.Equal(("Unknown", ValidationResult.Unknown), (holder.LicenseModel.Name, holder.LicenseModel.State));
        }

        [Fact]
        public void OnlyAWellFormedKeyEnablesDownload()
        {
            var view = View(Holder());
            view.LicenseKey = Key;
            Assert.True(view.DownloadLicenseCommand.CanExecute(null));
            // A valid key is four groups of eight characters joined by hyphens, 35 characters in
            // all. The first two variants change the total length; the other three keep 35
            // characters but move one character between groups, so the check must look at each
            // group.
            foreach (var key in new[] { Key.Substring(1), Key + "D", "AAAAAAAAA-BBBBBBB-CCCCCCCC-DDDDDDDD",
                "AAAAAAAA-BBBBBBBBB-CCCCCCC-DDDDDDDD", "AAAAAAAA-BBBBBBBB-CCCCCCCCC-DDDDDDD" })
            {
                view.LicenseKey = key;
                Assert.False(view.DownloadLicenseCommand.CanExecute(null), key);
            }
        }

        [Fact]
        public void FailedDownloadReplacesTheLicenceTextAndEnablesDownloadAgain()
        {
            // Port 0 makes the system pick a free port, and stopping the listener at once leaves
            // nothing listening there, so the download fails to connect.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var view = View(Holder(), $"http://localhost:{port}/license");
            view.License = Licence;
            var enabled = new List<bool>();
            // The command must be disabled while the download runs and enabled once it fails:
            // exactly two changes, false and then true.
            view.DownloadLicenseCommand.CanExecuteChanged += (_, _) => enabled.Add(view.DownloadLicenseCommand.CanExecute(null));
            view.DownloadLicenseCommand.Execute(null);
            // The download finishes on another thread, so the test waits up to 10 seconds for both
            // changes.
            Assert.True(SpinWait.SpinUntil(() => enabled.Count == 2, 10000));
            Assert.Equal(new[] { false, true }, enabled);
            // After the failure the licence text reads "null" and the name falls back to Unknown.
            Assert.Equal("null", view.License);
            Assert.Equal("Unknown", view.Name);
            Assert.True(view.DownloadLicenseCommand.CanExecute(null));
        }

        [Fact]
        public void StoredLicenceIsReadBackAtStart()
        {
            // Both holders share the test's data folder, and the second one reads, as it is built,
            // what the first one stored.
            Holder().ApplyLicense(Licence);
            var model = Holder().LicenseModel;
            Assert.Equal(Email, model.Name);
            Assert.Equal(Licence, model.License);
        }

        [Fact]
        public void ShowLicenseFillsTheViewFromTheHolderAndCancelHidesIt()
        {
            var holder = Holder();
            holder.ApplyLicense(Licence);
            var view = View(holder);
            new TitleLicenseViewModel(holder).ShowLicenseCommand.Execute(null);
            Assert.True(view.IsVisible);
            Assert.Equal(Email, view.Name);
            Assert.Equal(Key, view.LicenseKey);
            Assert.Equal(new DateTime(2030, 1, 1), view.ValidUntil);
            // The version comes from VersionInfo, and the release date is the date part of the
            // build timestamp.
            Assert.Equal(("1.0.0", BuildDate.BuildTimestamp.BuildDate.Date), (view.CurrentVersion, view.ReleaseDate));
            view.CancelCommand.Execute(null);
            Assert.False(view.IsVisible);
        }
    }
}
