/*
 * Immutable record holding an ExportVersionMode and optional From and Until bounds, compared by
 * value across all three properties.
 */
using System;

namespace MFilesExporter.Models
{
    public record ExportRange
    {
        public ExportRange(ExportVersionMode Mode, DateTime? From, DateTime? Until)
        {
            this.Mode = Mode;
            this.From = From;
            this.Until = Until;
        }

        public ExportVersionMode Mode { get; init; }
        public DateTime? From { get; init; }
        public DateTime? Until { get; init; }

        /// <summary>
        /// Allows positional unpacking such as var (mode, from, until) = range, because a record
        /// declared with a body does not generate Deconstruct.
        /// </summary>
        public void Deconstruct(out ExportVersionMode mode, out DateTime? from, out DateTime? until)
        {
            mode = Mode;
            from = From;
            until = Until;
        }
    }
}
