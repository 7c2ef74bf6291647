/*
 * Parses the startup arguments, reporting success as a bool, and prints help on demand.
 */
using Fclp.Internals;

namespace Jaldanex.Guide.CommandLine
{
    internal interface ICommandLine
    {
        bool Parse(string[] args);

        void PrintHelp();
    }
}
