/*
 * Holds the monitor's command-line option values and registers the four flags that set them, each
 * through a callback that stores the raw string. Every property stays null until its flag is
 * supplied, and the module uses that to decide whether to act.
 */
using Jaldanex.Guide.CommandLine;

using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Commandline
{
    [Export(typeof(ICommandLineOptions))]
    [Export(typeof(MonitorCommandLineOptions))]
    internal class MonitorCommandLineOptions : ICommandLineOptions
    {
        public string ConnectionString { get; set; }
        public string ConfigFile { get; set; }
        public string LocaleString { get; set; }
        public string ScriptPath { get; set; }

        public void RegisterOptions(ICommandLineRegistration registration)
        {
            // The -c value is expected as 'host:port' and is split by the module's Connect.
            registration.Register('c', "connect", "'host:port' Connects to a running EB GUIDE GTF process", v => { ConnectionString = v; }, false);
            registration.Register('o', "open", "Opens EB GUIDE Monitor configuration file", v => { ConfigFile = v; }, true);
            registration.Register('l', "local", "Sets the language of EB GUIDE Monitor", v => { LocaleString = v; }, false);
            registration.Register('s', "script", "Executes the EB GUIDE Monitor script", v => { ScriptPath = v; }, false);
        }
    }
}
