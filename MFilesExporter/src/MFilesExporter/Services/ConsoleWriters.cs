using System;
using System.IO;

namespace MFilesExporter.Services
{
    // This class implements the service behind IConsoleWriters.
    // it wraps System.Console while providing a swappable interface.
    internal class ConsoleWriters : IConsoleWriters
    {
        private readonly TextWriter _stdOut;
        private readonly TextWriter _errOut;

        /// <summary>
        /// The writers are captured once here, so a later Console.SetOut or SetError does not
        /// affect this instance.
        /// </summary>
        public ConsoleWriters()
        {
            _stdOut = Console.Out;
            _errOut = Console.Error;
        }

        public TextWriter OutWriter()
        {
            return _stdOut;
        }

        // This is the same as OutWriter, however, this goes
        // to standard err from the Console class.
        public TextWriter ErrorWriter()
        {
            return _errOut;
        }
    }
}
