/*
 * Serializable log levels valued Verbose 0, Info 1, Error 2 and Silent 3; Verbose is the default.
 */
using System;

namespace MFilesExporter.Models
{
    [Serializable]
    public enum LogLevel
    {
        Verbose, Info, Error, Silent
    }
}
