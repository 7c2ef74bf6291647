/*
 * Gathers the options of every imported options provider into one Fluent Command Line Parser and
 * parses the arguments against them. Each provider registers through the Register overloads while
 * the constructor runs, so all options exist before Parse or PrintHelp is called. During Parse,
 * the parser hands each recognised value to the callback given at registration. On a parse error,
 * the error text is printed through the help printer instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Fclp;

namespace Jaldanex.Guide.CommandLine
{
    /// <summary>
    /// The command line of the application: every exported <see cref="ICommandLineOptions"/> registers its
    /// options here, <see cref="Parse"/> hands the values to their callbacks, and the help lists all options.
    /// </summary>
    [Export(typeof(ICommandLine))]
    internal class FluentCommandLine : ICommandLine, ICommandLineRegistration
    {
        private readonly FluentCommandLineParser _parser = new FluentCommandLineParser();
        private readonly ICommandLineHelpPrinter _helpPrinter;

        [ImportingConstructor]
        public FluentCommandLine([ImportMany] IEnumerable<ICommandLineOptions> options, ICommandLineHelpPrinter helpPrinter)
        {
            _helpPrinter = helpPrinter;
            foreach (var option in options)
            {
                option.RegisterOptions(this);
            }
        }

        public bool Parse(string[] args)
        {
            var result = _parser.Parse(args);
            if (result.HasErrors)
            {
                _helpPrinter.PrintHelp(result.ErrorText);
            }
            // Returns false on any parse error, after the error text was printed, and true only
            // when the arguments parsed without errors.
            return !result.HasErrors;
        }

        public void PrintHelp()
        {
            // Help without an error lists every option set up so far, formatted by the help
            // printer's own formatter.
            _helpPrinter.PrintHelp(_helpPrinter.Formatter.Format(_parser.Options));
        }

        public void Register(char option, string longOption, string helpText, Action<string> callBack, bool useForOrphan = false)
        {
            Setup(option, longOption, helpText, callBack);
            // With useForOrphan, the same string callback also receives the arguments that belong
            // to no option.
            if (useForOrphan)
            {
                _parser.CaptureOrphans(callBack);
            }
        }

        public void Register(char option, string longOption, string helpText, Action<bool> callBack) => Setup(option, longOption, helpText, callBack);

        public void Register(char option, string longOption, string helpText, Action<int> callBack) => Setup(option, longOption, helpText, callBack);

        public void Register(char option, string longOption, string helpText, Action<double> callBack) => Setup(option, longOption, helpText, callBack);

        public void Register(char option, string longOption, string helpText, Action<List<string>> callBack) => Setup(option, longOption, helpText, callBack);

        public void Register(char option, string longOption, string helpText, Action<List<bool>> callBack) => Setup(option, longOption, helpText, callBack);

        public void Register(char option, string longOption, string helpText, Action<List<int>> callBack) => Setup(option, longOption, helpText, callBack);

        public void Register(char option, string longOption, string helpText, Action<List<double>> callBack) => Setup(option, longOption, helpText, callBack);

        private void Setup<T>(char option, string longOption, string helpText, Action<T> callBack)
        {
            // The type argument decides what the parser converts the option's text into before the
            // callback gets it, and the description is the text the help shows for the option.
            _parser.Setup<T>(option, longOption).WithDescription(helpText).Callback(callBack);
        }
    }
}
