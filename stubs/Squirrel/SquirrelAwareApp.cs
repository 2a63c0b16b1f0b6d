// Stand-in for the Squirrel update framework: install, update and uninstall events arrive as
// "--squirrel-*" arguments; the program has nothing to do for them and ends at once.
using System;
using System.Linq;

namespace Squirrel
{
    public static class SquirrelAwareApp
    {
        public static void HandleEvents()
        {
            var args = Environment.GetCommandLineArgs().Skip(1);
            if (args.Any(a => a.StartsWith("--squirrel-", StringComparison.Ordinal) && a != "--squirrel-firstrun"))
            {
                Environment.Exit(0);
            }
        }
    }
}
