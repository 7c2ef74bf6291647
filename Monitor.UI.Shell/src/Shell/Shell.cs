/*
 * Opens and closes the application's main window and ties application exit to the window manager.
 * Startup hooks LastWindowClosed, then shows the shell view model on the UI dispatcher and marks
 * it as the main window. When the last window closes, the handler unhooks itself and asks the
 * lifecycle manager, through the dispatcher, to shut down. Shutdown unhooks that handler before
 * closing all windows, so closing them there does not call RequestShutdown.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities;
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Shell
{
    [Export(typeof(IShell))]
    internal class Shell : IShell
    {
        private readonly IWindowManager _windowManager;
        private readonly IUiDispatcher _uiDispatcher;
        private readonly IApplicationLifecycleManager _lifecycleManager;
        private readonly IShellViewModel _shellViewModel;

        [ImportingConstructor]
        public Shell(IApplicationLifecycleManager lifecycleManager, IWindowManager windowManager, IUiDispatcher uiDispatcher,
            IShellViewModel shellViewModel)
        {
            _lifecycleManager = lifecycleManager;
            _windowManager = windowManager;
            _uiDispatcher = uiDispatcher;
            _shellViewModel = shellViewModel;
        }


        public void Startup()
        {
            _windowManager.LastWindowClosed += OnLastWindowClosed;

            _uiDispatcher.Invoke(OpenShell);
        }


        public void Shutdown()
        {
            _windowManager.LastWindowClosed -= OnLastWindowClosed;

            // Closing the window saves its layout and panel state on the way.
            _uiDispatcher.Invoke(_windowManager.CloseAllWindows);
        }

        private void OpenShell()
        {
            if (_windowManager != null)
            {
                _windowManager.Show(_shellViewModel);
                _windowManager.MainWindow = _shellViewModel;
            }
        }

        private void OnLastWindowClosed(object sender, EventArgs e)
        {
            // Unhooking here means the shutdown request runs at most once per hook.
            _windowManager.LastWindowClosed -= OnLastWindowClosed;

            ExitShell();
        }

        private void ExitShell()
        {
            _uiDispatcher.Invoke(() => { _lifecycleManager.RequestShutdown(); });
        }
    }
}
