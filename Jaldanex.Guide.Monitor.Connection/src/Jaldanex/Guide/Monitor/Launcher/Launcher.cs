/*
 * Starts the application. It configures log4net first, so that every later failure can be logged.
 * It then applies the saved UI language to new threads and runs the MEF bootstrapper. Only after
 * that does it hand control to the lifecycle manager. Any startup exception is logged and then
 * rethrown.
 */
using System;
using System.Globalization;

using Jaldanex.Guide.Module;

using log4net;
using log4net.Config;

namespace Jaldanex.Guide.Monitor.Launcher {
    /// <summary>
    /// This class provide main function to launch Monitor application.
    /// The class initializes logging system and then set resources culture (language) and creates Bootstrapper to initialize a MEF and starts application. 
    /// </summary>
    public class Launcher {

        #region Public interface
        /// <summary>
        /// Initialize logging system, sets resources culture, bootstrapper and starts application.
        /// </summary>
        public void Run(string[] args) {
            InitLoggingSystem();            
            try
            {
                ApplicationLifecycleManager lifecycleManager = new ApplicationLifecycleManager(args);
                var bootstrapper = new Bootstrapper(lifecycleManager); // MEF creating and initialization
                this.SetResourceCulture(); // initialize resources  
                // Must come before lifecycleManager.Run, because the container and view model
                // locator are only configured here.
                bootstrapper.Run();  // create AggregateCatalog

                lifecycleManager.Run(true); //library services should be added to AggregateCatalog before starts
            }
            catch(Exception exc)
            {
                LogManager.GetLogger(typeof(Launcher)).Error("Error: Stopping program",exc);
                // The throw rethrows the original exception and keeps its stack trace, so the
                // caller still sees the failure.
                throw;
            }
            
        }
        #endregion
        #region Private members
        private static void InitLoggingSystem() {
            XmlConfigurator.Configure(); //init log4net library
        }

        private void SetResourceCulture() {
            // The setting defaults to "en". An unknown culture name throws
            // CultureNotFoundException, which the catch in Run logs before it ends the program.
            CultureInfo resourceCulture = new CultureInfo(Properties.Settings.Default.UiLanguage);
            CultureInfo.DefaultThreadCurrentCulture = resourceCulture;
            CultureInfo.DefaultThreadCurrentUICulture = resourceCulture;
        }
        #endregion
    }
}
