/*
 * Prints finished help text and exposes the Fclp formatter used to build it.
 */
using Fclp;

namespace Jaldanex.Guide.CommandLine
{
    internal interface ICommandLineHelpPrinter
    {
        void PrintHelp(string helpText);
        ICommandLineOptionFormatter Formatter { get; }
    }
}
