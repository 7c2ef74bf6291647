/*
 * Prints command-line help after application startup completes, if the help flag was set. The help
 * option and command line arrive through MEF constructor injection, and ShowHelp is read only in
 * StartUpComplete, so parsing must have set it before then.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Module;
using Prism.Mef.Modularity;

namespace Jaldanex.Guide.CommandLine
{
    [ModuleExport(typeof(HelpCommandLineModule))]
    class HelpCommandLineModule : GuideModule
    {
        private readonly HelpCommandLineOption _helpOption;
        private readonly ICommandLine _commandLine;

        [ImportingConstructor]
        public HelpCommandLineModule(IApplicationLifecycleManager lifecycleManager,
            HelpCommandLineOption helpOption,
            ICommandLine commandLine)
            : base(lifecycleManager)
        {
            _helpOption = helpOption;
            _commandLine = commandLine;
        }

        public override void StartUpComplete()
        {
            // When the flag is false, startup finishes with no output.
            if (_helpOption.ShowHelp)
            {
                _commandLine.PrintHelp();
            }
        }
    }
}
