/*
 * Runs ExportRunner.Run the way program start does and checks its exit codes and console output
 * for four cases: an argument-driven export against the test vault, malformed arguments, a login
 * with a wrong password, and runs with no arguments, where a window callback supplies the outcome.
 * Run swaps Console.Out and Console.Error for string writers and puts the real ones back even when
 * the runner throws, so each test can inspect what was printed. Tests that log in call
 * TestVault.Use first and export into a fresh folder from TestVault.NewFolder. The last test
 * builds a logger from arguments alone and checks that its path and minimum level take effect.
 */
using System;
using System.IO;
using System.Linq;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Services;
using Serilog;
using Xunit;

namespace MFilesExporter.Tests
{
    public class CommandLineTests
    {
        private static readonly string[] Login = { "--Server", "localhost", "--Vault", "Sample Vault", "--AuthenticationMode", "MFilesAccount", "--Username", "admin" };

        /// <summary>
        /// Runs the exporter's entry as the start does, with standard output and error captured.
        /// </summary>
        private static (int Code, string Out, string Error) Run(string[] args, Func<ExportOutcome> takeOverPage = null)
        {
            // Console writers are process-wide, so the real ones are kept here for the finally
            // block to restore; without that, later tests would keep writing into this test's
            // buffers.
            var (stdout, stderr) = (Console.Out, Console.Error);
            var (output, error) = (new StringWriter(), new StringWriter());
            Console.SetOut(output);
            Console.SetError(error);
            try
            {
                var runner = new ExportRunner(TestVault.Exporter(console: new ConsoleWriters()),
                    new ExportRequestFactory(new Services.ExportService()), new AppUpdater(new SettingsRepo()));
                // The default callback throws, so a test that passes arguments never gets an
                // outcome from a window.
                return (runner.Run(args, takeOverPage ?? (() => throw new InvalidOperationException("no window"))), output.ToString(), error.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void ArgumentsExportWithoutTheWindow()
        {
            TestVault.Use();
            var folder = TestVault.NewFolder();

            // The wrong-password test below fails the export, so "secret" is the password the test
            // data accepts for admin; VersionMode All exports every version, which the four-row
            // count relies on.
            var (code, output, _) = Run(Login.Concat(new[] { "--Password", "secret", "--OutputPath", folder, "--VersionMode", "All" }).ToArray());

            Assert.Equal((int)ExitCode.Success, code);
            Assert.NotEmpty(output);
            var rows = File.ReadAllLines(Path.Combine(folder, "metadata.csv"));
            // The header, two versions of the first invoice and one of the second; the deleted one is left out.
            Assert.Equal(4, rows.Length);
            // Each row begins with the object ID and version, so its first three characters
            // identify it while IDs and versions are single digits; sorting makes the check
            // independent of export order.
            Assert.Equal(new[] { "1,1", "1,2", "2,1" }, rows.Skip(1).Select(r => r.Substring(0, 3)).OrderBy(r => r));
            Assert.True(File.Exists(Path.Combine(folder, "Files", "Invoice 1001_v2.pdf")));
        }

        /// <summary>
        /// Each case is malformed in its own way: an unknown option, an option with no value, no
        /// vault, a port that is not a number, and an unknown version mode.
        /// </summary>
        [Theory]
        [InlineData("--Bogus", "1")]
        [InlineData("--Server")]
        [InlineData("--Server", "localhost", "--OutputPath", "out")]
        [InlineData("--Server", "localhost", "--Vault", "V", "--OutputPath", "out", "--Port", "many")]
        [InlineData("--Server", "localhost", "--Vault", "V", "--OutputPath", "out", "--VersionMode", "Some")]
        public void BadArgumentsAreInvalidAndSaySo(params string[] args)
        {
            var (code, _, error) = Run(args);

            Assert.Equal((int)ExitCode.InvalidArguments, code);
            Assert.NotEmpty(error.Trim());
        }

        [Fact]
        public void AFailingExportIsExportFailed()
        {
            TestVault.Use();

            // The arguments are well formed, so the failure comes from the login during the export
            // and maps to ExportFailed, not InvalidArguments.
            var (code, _, error) = Run(Login.Concat(new[] { "--Password", "wrong", "--OutputPath", TestVault.NewFolder() }).ToArray());

            Assert.Equal((int)ExitCode.ExportFailed, code);
            Assert.NotEmpty(error.Trim());
        }

        [Theory]
        [InlineData(ExportOutcome.Success, ExitCode.Success)]
        [InlineData(ExportOutcome.CsvOnly, ExitCode.Success)]
        [InlineData(ExportOutcome.Error, ExitCode.ExportFailed)]
        public void WithoutArgumentsTheWindowTakesOver(ExportOutcome outcome, ExitCode expected)
        {
            // With no arguments, the window's outcome becomes the exit code, and a CSV-only export
            // still counts as success.
            Assert.Equal((int)expected, Run(new string[0], () => outcome).Code);
        }

        [Fact]
        public void TheLogFollowsTheArgumentsPathAndLevel()
        {
            var path = Path.Combine(TestVault.NewFolder(), "export.log");
            var factory = new LoggerFactory(new ExportRequestFactory(new Services.ExportService()));

            // The first element stands for the program path, as Environment.GetCommandLineArgs
            // gives it; disposing the Serilog logger flushes the file before it is read.
            using (var logger = (IDisposable)factory.Create(new[] { "MFilesExporter.exe", "--LogPath", path, "--MinimumLogLevel", "Error" }).CreateLoggerConfiguration().CreateLogger())
            {
                ((ILogger)logger).Information("routine");
                ((ILogger)logger).Error("broken");
            }

            var log = File.ReadAllText(path);
            Assert.Contains("broken", log);
            // Information is below the Error minimum, so "routine" must not reach the file.
            Assert.DoesNotContain("routine", log);
        }
    }
}
