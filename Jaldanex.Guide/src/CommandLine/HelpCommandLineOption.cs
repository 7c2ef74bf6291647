/*
 * Defines the -h/--help flag as a bool. One set of constants feeds both the Option attribute and
 * RegisterOptions, whose callback sets ShowHelp. Exporting the class under its own type and as
 * ICommandLineOptions lets it be imported as either.
 */
using System.ComponentModel.Composition;
using CommandLine;

namespace Jaldanex.Guide.CommandLine
{
    [Export(typeof(HelpCommandLineOption))]
    [Export(typeof(ICommandLineOptions))]
    public class HelpCommandLineOption : ICommandLineOptions
    {
        public const char OPTION_HELP = 'h';
        public const string OPTION_HELP_LONG = "help";
        public const string OPTION_HELP_TEXT = "Shows this help message";

        [Option(OPTION_HELP, OPTION_HELP_LONG, HelpText = OPTION_HELP_TEXT)]
        public bool ShowHelp { get; set; }

        public void RegisterOptions(ICommandLineRegistration registration)
        {
            registration.Register(OPTION_HELP, OPTION_HELP_LONG, OPTION_HELP_TEXT, value => ShowHelp = value);
        }
    }
}
