/*
 * Carries an exit code, kept in a private field behind get and set methods.
 */
namespace MFilesExporter.Models
{
    public class ProcessResult
    {
        private ExitCode exitCode;

        public ExitCode GetExitCode()
        {
            return exitCode;
        }

        public void SetExitCode(ExitCode value)
        {
            exitCode = value;
        }
    }
}
