using Jaldanex.Guide.Utilities;
using Fclp;
using Fclp.Internals;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Text;

namespace Jaldanex.Guide.CommandLine
{
    [Export(typeof(ICommandLineHelpPrinter))]
    internal class CommandLineHelpPrinter : ICommandLineHelpPrinter, ICommandLineOptionFormatter
    {
        private readonly IConsole _console;
        private readonly IAssemblyInfoProvider _assemblyInfoProvider;

        public ICommandLineOptionFormatter Formatter => this;

        [ImportingConstructor]
        public CommandLineHelpPrinter(IConsole console, IAssemblyInfoProvider assemblyInfoProvider)
        {
            _console = console;
            _assemblyInfoProvider = assemblyInfoProvider;
        }

        public void PrintHelp(string helpText)
        {
            _console.WriteLine(helpText);
        }

        public string Format(IEnumerable<ICommandLineOption> options)
        {
            var stringBuilder = new StringBuilder();
            // The header goes first so the product line heads the text; with no options, only
            // "Options:" and a blank line follow it.
            CreateHeader(stringBuilder);
            CreateOptions(options, stringBuilder);
            return stringBuilder.ToString();
        }

        private static void CreateOptions(IEnumerable<ICommandLineOption> options, StringBuilder sb)
        {
            sb.AppendLine($"Options:");
            sb.AppendLine();

            foreach (var option in options)
            {
                // For short name o, long name output and description D this yields "  -o,
                // --output", two tabs, then D, followed by a blank line.
                sb.AppendLine($"  -{option.ShortName}, --{option.LongName}\t\t{option.Description}");
                sb.AppendLine();
            }
        }

        private void CreateHeader(StringBuilder sb)
        {
            var appVersion = ApplicationVersion.GetCurrentApplicationVersion().ToShortVersion();
            var info = _assemblyInfoProvider.GetAssemblyInfo(Assembly.GetEntryAssembly());

            sb.AppendLine($"{info.ProductName} {appVersion}");
            sb.AppendLine(info.Copyright);
            sb.AppendLine();
        }
    }
}
