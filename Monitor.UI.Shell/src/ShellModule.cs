/*
 * Starts the UI framework and then the shell when startup completes, and on shutdown stops the
 * shell first and then the framework. Both are lazy imports, so neither is created until
 * StartUpComplete reads it. ShuttingDown checks IsValueCreated, so it never builds an object just
 * to stop it.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Shell;
using Jaldanex.Guide.Ui.Tools;
using Prism.Mef.Modularity;
using System.Diagnostics.CodeAnalysis;

namespace Jaldanex.Guide.Monitor.Ui
{
    /// <summary>
    /// The shell module contains all the application level functionalty for the Monitor Ui. 
    /// </summary>
    [ModuleExport(typeof(ShellModule))]
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:Elements must be documented", Justification = "Only module is internal.")]
    internal class ShellModule : GuideModule
    {
        private readonly Lazy<IUiFramework> _wpfUiFrameWork;
        private readonly Lazy<IShell> _shell;

        /// <summary>
        /// The framework and shell are only wrapped in Lazy here, while the settings service is
        /// initialised right away, before either startup hook can run.
        /// </summary>
        [ImportingConstructor]
        public ShellModule(IApplicationLifecycleManager lifecycleManager,
            Lazy<IUiFramework> uiFrameWork,
            Lazy<IShell> shell,
            ISettingsService settingsService)
            : base(lifecycleManager)
        {
            _wpfUiFrameWork = uiFrameWork;
            _shell = shell;
            // The saved UI language, for the threads that make the window and its views.
            settingsService.Initialize(null);
        }

        public override void StartUpComplete()
        {
            _wpfUiFrameWork.Value.Start();
            _shell.Value.Startup();
        }

        public override void ShuttingDown()
        {
            // If startup never ran, reading Value would construct the shell only to shut it down,
            // so this is skipped.
            if (_shell.IsValueCreated)
            {
                _shell.Value.Shutdown();
            }
            if (_wpfUiFrameWork.IsValueCreated)
            {
                _wpfUiFrameWork.Value.Stop();
            }
        }
    }
}
