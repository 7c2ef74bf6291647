// Stand-in for Prism's MEF bootstrapper (Prism.Mef.MefBootstrapper): builds the MEF catalog and container
// of the application and creates every module exported with ModuleExportAttribute.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Prism.Logging;
using Prism.Mef.Modularity;

namespace Prism.Mef
{
    public abstract class MefBootstrapper
    {
        protected ILoggerFacade Logger { get; private set; }

        protected AggregateCatalog AggregateCatalog { get; private set; }

        protected CompositionContainer Container { get; private set; }

        /// <summary>
        /// Creates, in this order, the logger, the catalog, the container, the service locator and the shell,
        /// then the modules.
        /// </summary>
        public void Run()
        {
            Logger = CreateLogger();
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();
            Container = new CompositionContainer(AggregateCatalog);
            ConfigureContainer();
            ConfigureServiceLocator();
            CreateShell();
            Container.GetExportedValues<object>(ModuleExportAttribute.ModuleContractName);
            Logger.Log("Modules created", Category.Debug, Priority.Low);
        }

        protected abstract ILoggerFacade CreateLogger();

        /// <summary>Adds every assembly of the application folder.</summary>
        protected virtual void ConfigureAggregateCatalog()
        {
            AggregateCatalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory));
        }

        /// <summary>Exports the logger to the parts.</summary>
        protected virtual void ConfigureContainer()
        {
            Container.ComposeExportedValue(Logger);
        }

        /// <summary>Nothing in this project reads a service locator, so none is set.</summary>
        protected virtual void ConfigureServiceLocator()
        {
        }

        protected abstract DependencyObject CreateShell();
    }
}
