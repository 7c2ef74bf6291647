using System.ComponentModel.Composition;

using CommandLine;

using Jaldanex.Guide.CommandLine;

namespace Jaldanex.Guide.Monitor.Service
{
    /// <summary>
    /// Command line options model for the Service executable.
    /// </summary>
    [Export(typeof(ICommandLineOptions))]
    [Export(typeof(ServiceCommandLineOptions))]
    public class ServiceCommandLineOptions : ICommandLineOptions
    {
        /// <summary>
        /// The hostname:port to be connected to.
        /// </summary>
        [Option('c', "connect", HelpText = "<host:port> Connect to a running GTF process")]
        public string ConnectionString { get; set; }

        /// <summary>
        /// The path to the config file.
        /// </summary>
        [ValueOption(0)]
        public string ConfigFile { get; set; }

        /// <summary>
        /// A locale respectively the language setting that should be applied to the Monitor.
        /// </summary>
        [Option('l', "locale", HelpText = "Set the localization of GUIDE Monitor")]
        public string LocaleString { get; set; }
    }
}
