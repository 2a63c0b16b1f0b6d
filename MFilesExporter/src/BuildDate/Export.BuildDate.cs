/*
 * Exposes a fixed build timestamp, set once from a constant tick count.
 */
using System;

namespace BuildDate
{
    public static class BuildTimestamp
    {
        public static readonly DateTime BuildDate;

        static BuildTimestamp()
        {
            BuildDate = new DateTime(637969749445151531L);
        }
    }
}
