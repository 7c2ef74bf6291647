using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Prism.Mef.Modularity;

namespace Jaldanex.Guide.Launcher
{
    /// <summary>
    /// Builds the application's container from the plug-in folders and creates every exported module,
    /// which registers itself with the lifecycle manager.
    /// </summary>
    public class Bootstrapper
    {
        private readonly IEnumerable<string> _pluginFolders;
        private readonly Action<CompositionContainer> _provideExports;

        public Bootstrapper(IEnumerable<string> pluginFolders, Action<CompositionContainer> provideExports)
        {
            _pluginFolders = pluginFolders;
            _provideExports = provideExports;
        }

        public void Run()
        {
            var container = CreateContainer();
            PluginLoader.Container.Instance = container;
            container.GetExportedValues<object>(ModuleExportAttribute.ModuleContractName);
        }

        /// <summary>
        /// Creates the container over every assembly of the plug-in folders, with the exports the launcher provides.
        /// </summary>
        protected virtual CompositionContainer CreateContainer()
        {
            var catalog = new AggregateCatalog(_pluginFolders.Select(folder => new DirectoryCatalog(folder)));
            // Thread safe: the UI thread resolves views from it while the modules start on theirs.
            var container = new CompositionContainer(catalog, true);
            _provideExports(container);
            return container;
        }
    }
}
