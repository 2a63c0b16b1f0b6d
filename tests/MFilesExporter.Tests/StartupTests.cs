/*
 * Tests several start-up pieces. These are the vault-client check reporting through
 * ConfirmationGate, and the gate's one-at-a-time queue of requests. They also include
 * TitleViewModel's update check and update command against a folder feed read by AppUpdater, and
 * the step indicator that ProgressViewModel paints. Answer and the Wait calls limit each
 * asynchronous step to 5 seconds, so a hang fails the test instead of blocking it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MFilesApi.Services;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Services;
using MFilesExporter.ViewModels;
using MFilesExporter.ViewModels.Wizard;
using Serilog;
using SkiaSharp;
using Xunit;

namespace MFilesExporter.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// The task's result, failing the test if it is not done within seconds.
        /// </summary>
        private static T Answer<T>(Task<T> task)
        {
            Assert.True(task.Wait(5000), "still waiting");
            return task.Result;
        }

        [Fact]
        public void MissingVaultClientIsReportedInOneOkRequest()
        {
            var gate = new ConfirmationGate();
            var asked = new List<ConfirmationRequest>();
            // Requests also publishes null when nothing is pending, as the gate test shows, so
            // only real requests are collected here.
            gate.Requests.Subscribe(r => { if (r != null) asked.Add(r); });
            var report = new ExportReportService(new VaultAvailabilityChecker(), gate, new LoggerConfiguration().CreateLogger());
            // With the sample vault data in place, the check completes without asking anything.
            TestVault.Use();
            Assert.True(report.RunAsync().Wait(5000));
            Assert.Empty(asked);
            // Pointing MFILESAPI_DATA at a file that does not exist makes the check report the
            // vault client as missing.
            Environment.SetEnvironmentVariable("MFILESAPI_DATA", Path.Combine(TestVault.NewFolder(), "none.json"));
            var run = report.RunAsync();
            Assert.Equal(ConfirmationType.Ok, Assert.Single(asked).Type);
            Assert.Contains("Vault client", asked[0].Message);
            // The run waits for the user's answer: it stays incomplete until Respond is called and
            // then finishes.
            Assert.False(run.IsCompleted);
            gate.Respond(true);
            Assert.True(run.Wait(5000));
        }

        [Fact]
        public void GateShowsOneRequestAtATimeAndReturnsEachAnswer()
        {
            // Clears any context left behind by another test, so the gate's changes are delivered
            // at once and recorded in order.
            SynchronizationContext.SetSynchronizationContext(null);
            var gate = new ConfirmationGate();
            var shown = new List<ConfirmationRequest>();
            gate.Requests.Subscribe(shown.Add);
            var first = new ConfirmationRequest("first", ConfirmationType.OkCancel);
            var second = new ConfirmationRequest("second", ConfirmationType.OkCancel);
            var third = new ConfirmationRequest("third", ConfirmationType.OkCancel);
            // The three requests queue up with only the first one current. Each Respond completes
            // the oldest open answer and moves on to the next request.
            var firstAnswer = gate.RequestConfirmation(first);
            var secondAnswer = gate.RequestConfirmation(second);
            var thirdAnswer = gate.RequestConfirmation(third);
            Assert.Same(first, gate.CurrentRequest());
            gate.Respond(true);
            Assert.True(Answer(firstAnswer));
            Assert.Same(second, gate.CurrentRequest());
            gate.Respond(false);
            Assert.False(Answer(secondAnswer));
            Assert.Same(third, gate.CurrentRequest());
            gate.Respond(true);
            Assert.True(Answer(thirdAnswer));
            Assert.Null(gate.CurrentRequest());
            // The subscriber first receives null as the current value, then each request, followed
            // by null once that request is answered.
            Assert.Equal(new[] { null, first, null, second, null, third, null }, shown);
        }

        [Theory]
        [InlineData("999.0.0", "999.0.0")]
        [InlineData(null, null)]
        public async Task UpdateCheckShowsOnlyANewerRelease(string release, string shown)
        {
            var feed = TestVault.NewFolder();
            // Under the test runner there is no entry assembly, so the installed version is 0.0: a feed
            // with no release at all stands for one with nothing newer.
            File.WriteAllText(Path.Combine(feed, "RELEASES"), release == null ? "" : $"0123456789abcdef0123456789abcdef01234567 MFilesExporter-{release}-full.nupkg 1024\n");
            var title = new TitleViewModel(new AppUpdater(new SettingsDouble("UpdateFeed", feed)));
            var (check, update) = (new List<bool>(), new List<bool>());
            title.CheckCommand().CanExecuteChanged += (_, _) => check.Add(title.CheckCommand().CanExecute(null));
            title.UpdateCommand.CanExecuteChanged += (_, _) => update.Add(title.UpdateCommand.CanExecute(null));
            // The check command must turn false during the check and true after it, and the update
            // command is raised as enabled only when a newer release is found.
            await title.CheckForUpdatesAsync();
            Assert.Equal(shown, title.NewVersion);
            Assert.Equal(shown != null, title.IsUpdateVisible);
            Assert.Equal(new[] { false, true }, check);
            Assert.Equal(shown == null ? new bool[0] : new[] { true }, update);
        }

        /// <summary>
        /// A UI thread's context: what is posted to it waits until the thread is free.
        /// </summary>
        private class BusyUiContext : SynchronizationContext
        {
            /// <summary>
            /// Every posted callback is dropped, so nothing the update command posts here ever
            /// runs. The command must return without waiting on such a callback, or Join times out.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
            }
        }

        [Fact]
        public async Task UpdateButtonAppliesTheNewestPackageFromTheUiThreadAndReturns()
        {
            var feed = TestVault.NewFolder();
            var package = "MFilesExporter-999.0.0-full.nupkg";
            // The size 7 in the RELEASES line matches the length of the "package" text written
            // next.
            File.WriteAllText(Path.Combine(feed, "RELEASES"), $"0123456789abcdef0123456789abcdef01234567 {package} 7\n");
            File.WriteAllText(Path.Combine(feed, package), "package");
            var title = new TitleViewModel(new AppUpdater(new SettingsDouble("UpdateFeed", feed)));
            await title.CheckForUpdatesAsync();
            var ui = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new BusyUiContext());
                title.UpdateCommand.Execute(null);
            }) { IsBackground = true };
            ui.Start();
            Assert.True(ui.Join(5000), "the update did not return");
            // Applying the update copies the package from the feed into a packages folder under
            // the test's base directory.
            Assert.Equal("package", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages", package)));
        }

        [Fact]
        public void PainterRingsOnlyTheCurrentStepInTheAccentColour()
        {
            // SelectVersions is drawn as the third step, which is index 2 in the loop below.
            var progress = new ProgressViewModel(new StepIndicatorRenderer(), new ItemFactory()) { CurrentItem = WizardStep.SelectVersions };
            var info = new SKImageInfo(300, 400);
            using var surface = SKSurface.Create(info);
            progress.Paint(info, surface);
            using var image = surface.Snapshot();
            using var bitmap = SKBitmap.FromImage(image);
            for (var step = 0; step < 6; step++)
            {
                // A pixel on the ring (radius 9, stroke 2) around the step's centre x = 29, y = 70 + step * 55.
                var expected = step == 2 ? AppColors.AccentColor : AppColors.GrayPalette.Gray5;
                // x = 37 lies 8 pixels right of the centre, on the ring's inner edge (radius 9
                // minus half the stroke). For the six steps, y runs 70, 125, 180, 235, 290 and
                // 345.
                Assert.Equal(expected, bitmap.GetPixel(29 + 8, 70 + step * 55));
            }
        }
    }
}
