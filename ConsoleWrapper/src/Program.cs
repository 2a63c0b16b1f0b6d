/*
 * Runs a fixed executable with the same arguments, piping its output and error to this console,
 * and passes on its exit code.
 */
using CliWrap;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ConsoleWrapper
{
    class Program
    {
        private string ExePath()
        {
            return "MFilesExporter.exe";
        }

        public async Task<int> Run(string[] args)
        {
            var result = await Cli.Wrap(ExePath())
            .WithArguments(args)
            .WithStandardErrorPipe(PipeTarget.ToStream(Console.OpenStandardError()))
            .WithStandardOutputPipe(PipeTarget.ToStream(Console.OpenStandardOutput()))
            .WithValidation(CommandResultValidation.None)
            .ExecuteAsync(default(CancellationToken));

            return result.ExitCode;
        }
    }
}
