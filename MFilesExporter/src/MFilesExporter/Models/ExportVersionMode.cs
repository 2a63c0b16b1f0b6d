/*
 * Serializable version selection: Latest, which is 0 and the default, All, or TimeRange.
 */
using System;

namespace MFilesExporter.Models
{
    [Serializable]
    public enum ExportVersionMode
    {
        Latest, All, TimeRange
    }
}
