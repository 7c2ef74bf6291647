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

        [ImportingConstructor]
        public HelpCommandLineModule(IApplicationLifecycleManager lifecycleManager,
            HelpCommandLineOption helpOption,
            ICommandLineHelpPrinter helpPrinter)
            : base(lifecycleManager)
        {
            _helpOption = helpOption;
            _helpPrinter = helpPrinter;
        }

        public override void StartUpComplete()
        {
            if (_helpOption.ShowHelp)
            {
                _helpPrinter.PrintHelp(Console.Out);
            }
        }
    }
}
