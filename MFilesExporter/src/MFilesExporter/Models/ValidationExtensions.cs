/*
 * Adds helpers to IValidationResults. One joins the error messages with newlines, writing a null
 * message as an empty line. The other reports whether any error exists.
 */
using System;
using System.Linq;

namespace MFilesExporter.Models
{
    internal static class ValidationExtensions
    {
        public static string JoinErrorMessages(this IValidationResults results)
        {
            return string.Join(Environment.NewLine,
                               results.Errors().Select(e => e.ErrorMessage ?? ""));
        }

        public static bool HasErrors(this IValidationResults results)
        {
            return results.Errors().Length != 0;
        }
    }
}
