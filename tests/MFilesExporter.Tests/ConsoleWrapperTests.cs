/*
 * Runs the exporter and the console wrapper as separate processes with the same unknown option. It
 * then requires the wrapper to hand back the exporter's nonzero exit code and both of its output
 * streams unchanged.
 */
using System;
using CliWrap;
using CliWrap.Buffered;
using Xunit;

namespace MFilesExporter.Tests
{
    public class ConsoleWrapperTests
    {
        /// <summary>
        /// Starts a program of the test's folder as its own process (through Mono where the tests
        /// run on it).
        /// </summary>
        private static BufferedCommandResult Start(string program, string arguments)
        {
            // Type.GetType finds the Mono.Runtime type only under Mono, where the .exe is passed
            // to the mono command. Validation is off so that CliWrap returns a nonzero exit code
            // instead of throwing.
            var onMono = Type.GetType("Mono.Runtime") != null;
            return Cli.Wrap(onMono ? "mono" : program)
                .WithArguments(onMono ? program + " " + arguments : arguments)
                .WithWorkingDirectory(AppDomain.CurrentDomain.BaseDirectory)
                .WithValidation(CommandResultValidation.None)
                .ExecuteBufferedAsync().Task.Result;
        }

        [Fact]
        public void TheWrapperGivesBackTheExportersExitCodeAndOutput()
        {
            var exporter = Start("MFilesExporter.exe", "--Bogus 1");

            var wrapper = Start("ConsoleWrapper.exe", "--Bogus 1");

            Assert.NotEqual(0, exporter.ExitCode);
            Assert.Equal(exporter.ExitCode, wrapper.ExitCode);
            Assert.Equal(exporter.StandardOutput, wrapper.StandardOutput);
            Assert.Equal(exporter.StandardError, wrapper.StandardError);
        }
    }
}
