/*
 * Hooks command-line parsing into application startup. As a lifecycle module, its StartingUp
 * passes the process arguments to ICommandLine.Parse. On a failed parse it prints the help first
 * and then throws CommandLineException, so startup stops with the usage already shown.
 */
using Jaldanex.Guide.Module;
using Prism.Mef.Modularity;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.CommandLine
{
    [ModuleExport(typeof(CommandLineModule))]
    internal class CommandLineModule : GuideModule
    {
        private readonly ICommandLine _commandLine;

        [ImportingConstructor]
        public CommandLineModule(IApplicationLifecycleManager applicationLifecycleManager, ICommandLine commandLine)
            : base(applicationLifecycleManager) 
        {
            _commandLine = commandLine;
        }

        public override void StartingUp(string[] args)
        {
            var success = _commandLine.Parse(args); 
            if (!success)
            {
                _commandLine.PrintHelp();
                throw new CommandLineException("Failed to parse command line options");
            }
        }
    }
}
