/*
 * Process exit codes with fixed values: 0 for success, then 1 to 3 for failures.
 */
using System;

namespace MFilesExporter.Models
{
    [Serializable]
    public enum ExitCode
    {
        Success = 0,
        InvalidArguments = 1,
        ExportFailed = 2,
        ListClassesFailed = 3
    }
}
