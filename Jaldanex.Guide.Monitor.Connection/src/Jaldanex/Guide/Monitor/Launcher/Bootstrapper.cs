/*
 * Configures the Prism MEF bootstrap so that composable parts are also discovered from a "lib"
 * folder. The lifecycle manager passed in from outside is registered in the container, and Prism
 * messages are routed to log4net. View-to-view-model binding goes through ViewModelLocator, using
 * the aggregate catalog and the container. MefBootstrapper.Run calls these overrides in order:
 * logger, catalog, container, then service locator, so the catalog and container exist before the
 * locator callbacks use them.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;

using Jaldanex.Guide.Module;

using Prism.Logging;
using Prism.Mef;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Launcher
{
    /// <summary>
    /// Specific Bootstrapper for MEF.
    /// </summary>
    internal class Bootstrapper : MefBootstrapper
    {
        #region Fields

        private readonly IApplicationLifecycleManager _lifecycleManager;

        #endregion
        #region Constructor

        /// <summary>
        /// Default ctor. 
        /// </summary>
        /// <param name="lifecycleManager">lifecycle manager object.</param>
        public Bootstrapper(IApplicationLifecycleManager lifecycleManager) : base()
        {
            
            this._lifecycleManager = lifecycleManager;
        }
        #endregion

        #region Base members
        /// <summary>
        /// Update aggregate catalog by adding all libraries from '.\lib' directory.
        /// That will allow to put plugins in separate directory.
        /// </summary>
        protected override void ConfigureAggregateCatalog()
        {
            // Add the Assemblies from lib
            base.ConfigureAggregateCatalog();
           // The relative path resolves against the application base directory. A missing folder
           // makes the DirectoryCatalog constructor throw, which stops startup.
           var catalog = new DirectoryCatalog("lib");
            this.AggregateCatalog.Catalogs.Add(catalog);          
        }
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            // Exports the existing instance under IApplicationLifecycleManager, so parts importing
            // it get the same object the launcher later runs, not a new one.
            AttributedModelServices.ComposeExportedValue(Container, _lifecycleManager);
        }
        protected override DependencyObject CreateShell()
        {
            // Returning null means the bootstrapper creates and shows no window itself.
            return null;
        }
        protected override ILoggerFacade CreateLogger()
        {
            return new Log4NetLoggerFacade();
        }

        /// <summary>
        /// This function is verride to configure MVVM pattern.
        /// Provide default binding between view model and interface type.
        /// Register all implementations of view models in MEF catalows with specific interface (from 'Presentation.ViewModels.Interfaces' namespace) and InheritedExport(type)).
        /// To be found by this binding mechanism.
        /// </summary>
        protected override void ConfigureServiceLocator()
        {
            base.ConfigureServiceLocator();
            // The lambdas capture this, so they read AggregateCatalog and Container only when a
            // view is resolved.
            ViewModelLocationProvider.SetDefaultViewTypeToViewModelTypeResolver(
                viewType => ViewModelLocator.ResolveViewTypeToViewModelInterfaceType(viewType, this.AggregateCatalog) );
            ViewModelLocationProvider.SetDefaultViewModelFactory(
                viewModelInterfaceType => ViewModelLocator.ResolveViewModelInterfaceTypeToViewModelImplementation(viewModelInterfaceType, this.Container) );
        }
        #endregion
    }
}
