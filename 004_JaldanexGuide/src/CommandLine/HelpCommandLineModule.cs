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
        private readonly ICommandLineHelpPrinter _helpPrinter;
        private readonly ICommandLine _commandLine;

        [ImportingConstructor]
        public HelpCommandLineModule(IApplicationLifecycleManager lifecycleManager,
            HelpCommandLineOption helpOption,
            ICommandLineHelpPrinter helpPrinter,
            ICommandLine commandLine)
            : base(lifecycleManager)
        {
            _commandLine = commandLine;
            _helpOption = helpOption;
            _helpPrinter = helpPrinter;
        }

        public override void StartUpComplete()
        {
            if (_helpOption.ShowHelp)
            {
                _commandLine.PrintHelp();
            }
        }
    }
}
