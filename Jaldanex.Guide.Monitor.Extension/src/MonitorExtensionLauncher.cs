/*
 * Launcher in offline mode that the extension runs on a worker task. Run first stores the plugin
 * folder and the shared container, which the bootstrapper and plugin-folder overrides read, and
 * only then hands over to the base Run.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using Jaldanex.Guide.Launcher;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Extension
{
    internal class MonitorExtensionLauncher : LauncherBase
    {
        private string _libPath;
        private ExtensionContainer _container;

        public MonitorExtensionLauncher() : base(ExecutionMode.Offline)
        {
        }

        public void Run(string[] args, string libPath, IApplicationLifecycleListener parentListener,
            ExtensionContainer container)
        {
            // Without a path, plugins load from the folder that holds this assembly.
            _libPath = libPath ?? Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _container = container;

            LifecycleManager.AddLifecycleListener(parentListener);

            Run(args);
        }

        public void Shutdown()
        {
            LifecycleManager.RequestShutdown();
        }

        protected override Bootstrapper CreateBootstrapper(IEnumerable<string> pluginFolders,
            System.Action<CompositionContainer> provideExports)
        {
            return new ExtensionBootStrapper(pluginFolders, provideExports, _container);
        }

        protected override IEnumerable<string> GetPluginFoldersImpl(string libFolder)
        {
            // The folder passed in is ignored, and only the stored path is searched.
            yield return _libPath;
        }
    }
}
