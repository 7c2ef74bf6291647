using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Utilities;
using log4net;
using log4net.Config;

namespace Jaldanex.Guide.Launcher
{
    /// <summary>
    /// Starts an application: configures log4net, composes the modules of the plug-in folders through a
    /// <see cref="Bootstrapper"/> and runs the lifecycle until shutdown.
    /// </summary>
    public abstract class LauncherBase
    {
        private readonly ExecutionMode _executionMode;

        protected LauncherBase(ExecutionMode executionMode)
        {
            _executionMode = executionMode;
            LifecycleManager = new ApplicationLifecycleManager(new string[0]);
        }

        protected ApplicationLifecycleManager LifecycleManager { get; }

        public void Run(string[] args)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()));
            try
            {
                LifecycleManager.Args = args;
                var libFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lib");
                var pluginFolders = GetPluginFoldersImpl(libFolder).Where(Directory.Exists).ToList();
                var bootstrapper = CreateBootstrapper(pluginFolders,
                    container => container.ComposeExportedValue<IApplicationLifecycleManager>(LifecycleManager));
                bootstrapper.Run();
                // Only a console run ends by itself; a window or the hosting program requests the shutdown.
                LifecycleManager.Run(_executionMode == ExecutionMode.Console);
            }
            catch (Exception exception)
            {
                LogManager.GetLogger(GetType()).Error("Error: Stopping program", exception);
                throw;
            }
        }

        protected virtual Bootstrapper CreateBootstrapper(IEnumerable<string> pluginFolders, Action<CompositionContainer> provideExports)
        {
            return new Bootstrapper(pluginFolders, provideExports);
        }

        /// <summary>
        /// The folders whose assemblies are composed: the application folder and its lib folder. Missing ones are skipped.
        /// </summary>
        protected virtual IEnumerable<string> GetPluginFoldersImpl(string libFolder)
        {
            yield return AppDomain.CurrentDomain.BaseDirectory;
            yield return libFolder;
        }
    }
}
