/*
 * Supplies the current UTC time through the IClock interface.
 */
using System;

namespace MFilesExporter.Services
{
    internal class SystemClock : IClock
    {
        public DateTime GetUtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
