/*
 * Hands the arguments to Program.Run and exits with its result.
 */
using System.Threading.Tasks;

namespace ConsoleWrapper
{
    static class EntryPoint
    {
        public static Task<int> Main(string[] args) => new Program().Run(args);
    }
}
