/*
 * Runs the launcher in console mode end to end and checks lifecycle order, option parsing, help
 * text and refusal of bad command lines. TestLauncher swaps in TestBootstrapper, which composes
 * the Guide assembly plus the nested NameOption instead of scanning plug-in folders. Run redirects
 * Console.Out into the static Captured writer and restores the real console in a finally block, so
 * the error theory can still read the captured text after the launcher throws. RecordingListener
 * appends each lifecycle callback to a list that the test owns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Jaldanex.Guide.CommandLine;
using Jaldanex.Guide.Launcher;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Jaldanex.Guide.Tests
{
    /// <summary>
    /// A console start as the launcher runs it: the modules of the Guide assembly plus one test option.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ConsoleRunParsesOptionsAndCallsEveryPhaseInOrder()
        {
            // A fresh launcher per test, so listeners and parsed values from one test cannot reach
            // another.
            var launcher = new TestLauncher();
            var phases = new List<string>();
            launcher.Manager.AddLifecycleListener(new RecordingListener(phases));

            // The bare "abc" has no option name in front of it; the test expects it to land in
            // Name, the only option registered with the extra true argument.
            var output = Run(launcher, "--count", "3", "abc");

            // StartingUp receives the raw arguments, joined here with spaces, so this entry shows
            // exactly what the listener was given before parsing.
            Assert.Equal(new[] { "StartingUp --count 3 abc", "StartUpComplete", "ShuttingDown", "ShutDownComplete" }, phases);
            // The test reads the option back through the process-wide
            // PluginLoader.Container.Instance, so it relies on the launcher publishing its
            // composed container there.
            var option = PluginLoader.Container.Instance.GetExportedValue<NameOption>();
            Assert.Equal(3, option.Count);
            Assert.Equal("abc", option.Name);
            // A successful run with valid options is expected to write nothing at all to the
            // console.
            Assert.Equal("", output);
        }

        [Fact]
        public void HelpListsEveryRegisteredOption()
        {
            var output = Run(new TestLauncher(), "--help");

            // The help entry is expected even though NameOption never registers it; short and long
            // names are followed by two tabs and then the description.
            Assert.Contains("-h, --help\t\tShows this help message", output);
            Assert.Contains("-n, --name\t\tSets the name", output);
        }

        [Theory]
        [InlineData("Unknown option '-x'.", "-x")]
        [InlineData("Option '--name' needs a value.", "--name")]
        [InlineData("Option '-c' has an invalid value 'x'.", "-c x")]
        public void WrongCommandLineStopsTheStartWithErrorAndHelp(string error, string args)
        {
            // Splitting on spaces turns "-c x" into two arguments; the three cases cover an
            // unregistered option, a value option with nothing after it, and a value that cannot
            // become an int.
            Assert.Throws<CommandLineException>(() => Run(new TestLauncher(), args.Split(' ')));

            // Captured was assigned before the launcher threw, so it still holds the error
            // message, followed by the help listing checked on the next line.
            Assert.StartsWith(error, Captured.ToString());
            Assert.Contains("-n, --name", Captured.ToString());
        }

        /// <summary>What the last run wrote to the console.</summary>
        private static StringWriter Captured;

        /// <summary>
        /// Keeps the previous Console.Out and puts it back in the finally block, because leaving it
        /// redirected would swallow console output for everything that runs afterwards.
        /// </summary>
        private static string Run(TestLauncher launcher, params string[] args)
        {
            var console = Console.Out;
            Captured = new StringWriter();
            Console.SetOut(Captured);
            try
            {
                launcher.Run(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            return Captured.ToString();
        }

        /// <summary>
        /// The ICommandLineOptions export is what the launcher collects; the export under
        /// NameOption's own type lets the test fetch the part whose properties were filled.
        /// </summary>
        [Export(typeof(ICommandLineOptions))]
        [Export(typeof(NameOption))]
        public class NameOption : ICommandLineOptions
        {
            public string Name { get; private set; }
            public int Count { get; private set; }

            public void RegisterOptions(ICommandLineRegistration registration)
            {
                registration.Register('n', "name", "Sets the name", value => Name = value, true);
                // Count is an int, so this lambda takes an int, and the text after -c has to
                // convert to a number; "x" is the failing case in the theory.
                registration.Register('c', "count", "Sets the count", value => Count = value);
            }
        }

        private class RecordingListener : IApplicationLifecycleListener
        {
            private readonly List<string> _phases;

            public RecordingListener(List<string> phases)
            {
                _phases = phases;
            }

            public void StartingUp(string[] args) => _phases.Add("StartingUp " + string.Join(" ", args));
            public void StartUpComplete() => _phases.Add("StartUpComplete");
            public void ShuttingDown() => _phases.Add("ShuttingDown");
            public void ShutDownComplete() => _phases.Add("ShutDownComplete");
        }

        private class TestLauncher : LauncherBase
        {
            public TestLauncher() : base(ExecutionMode.Console)
            {
            }

            /// <summary>
            /// Makes the protected LifecycleManager reachable, so a test can attach its listener
            /// before Run.
            /// </summary>
            public ApplicationLifecycleManager Manager => LifecycleManager;

            /// <summary>
            /// The plug-in folders are ignored; only the export callback is handed on.
            /// </summary>
            protected override Bootstrapper CreateBootstrapper(IEnumerable<string> pluginFolders, Action<CompositionContainer> provideExports)
            {
                return new TestBootstrapper(provideExports);
            }
        }

        /// <summary>Composes the Guide assembly and the test option instead of the application's folders.</summary>
        private class TestBootstrapper : Bootstrapper
        {
            private readonly Action<CompositionContainer> _provideExports;

            /// <summary>
            /// The callback is kept in a field as well, so that CreateContainer can call it on the
            /// container it builds.
            /// </summary>
            public TestBootstrapper(Action<CompositionContainer> provideExports) : base(new string[0], provideExports)
            {
                _provideExports = provideExports;
            }

            protected override CompositionContainer CreateContainer()
            {
                // Only the assembly that holds LauncherBase and the one test option are composed,
                // which keeps the set of registered options known to the help test.
                var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(LauncherBase).Assembly), new TypeCatalog(typeof(NameOption)));
                var container = new CompositionContainer(catalog);
                // Lets the launcher put its own exports into the container before the container is
                // returned.
                _provideExports(container);
                return container;
            }
        }
    }
}
