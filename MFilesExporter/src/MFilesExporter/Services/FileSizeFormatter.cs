/*
 * Formats a byte count in the largest binary unit that keeps the number below 1024, printing the
 * number in invariant culture.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MFilesExporter.Services
{
    internal class FileSizeFormatter : FormatterBase
    {
        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private enum Unit
        {
            Bytes,
            KB,
            MB,
            GB,
            TB
        }

        public string FormatSize(long value)
        {
            var magnitude = 0;
            var size = (decimal) value;
            // Divides by 1024 while the value is 1024 or more; 1536 gives 1.5 with magnitude 1,
            // printed as "1.5 KB".
            for (; size >= 1024; size /= 1024)
            {
                magnitude++;
            }

            var unit = (Unit) magnitude;
            var formattedSize = FormattableString.Invariant($"{size}");
            return $"{formattedSize} {unit}";
        }
    }
}
