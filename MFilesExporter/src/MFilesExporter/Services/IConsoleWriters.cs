using System.IO;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Standard output and standard error.
    /// </summary>
    internal interface IConsoleWriters
    {
        TextWriter OutWriter();
        TextWriter ErrorWriter();
    }
}
