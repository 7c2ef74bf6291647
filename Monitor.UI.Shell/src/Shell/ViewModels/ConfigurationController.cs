/*
 * A MEF-exported factory builds one ConfigurationController per shell view model and hands it the
 * shared services. The controller opens configurations from a file dialog or from the recent list.
 * Both paths end in LoadConfiguration, which saves the shell's state first; only when the model
 * loads without an exception does it record the path as recent and restore the shell's state.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Dialog;
using Jaldanex.Guide.Ui.ViewModels;
using Prism.Commands;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    [Export(typeof(IConfigurationControllerFactory))]
    internal class ConfigurationControllerFactory : IConfigurationControllerFactory
    {
        private readonly IModelService _modelService;
        private readonly ISettingsService _settingsService;
        private readonly ILoggerService _loggerService;
        private readonly IMonitorDialog _monitorDialog;

        [ImportingConstructor]
        public ConfigurationControllerFactory(IModelService modelService, ISettingsService settingsService,
            ILoggerService loggerService, IMonitorDialog monitorDialog)
        {
            _modelService = modelService;
            _settingsService = settingsService;
            _loggerService = loggerService;
            _monitorDialog = monitorDialog;
        }

        /// <summary>
        /// A new controller is created on each call; the factory holds no per-shell state.
        /// </summary>
        public IConfigurationController CreateController(IShellViewModel shellViewModel)
        {
            return new ConfigurationController(shellViewModel, _modelService, _settingsService, _loggerService, _monitorDialog);
        }
    }

    /// <summary>
    /// Opens a target configuration (chosen in a file dialog or from the recent list): the state
    /// of the model shown so far is saved, the new model is loaded and remembered as recent, and
    /// the shell restores the layout and panels stored with it.
    /// </summary>
    internal class ConfigurationController : IConfigurationController
    {
        private readonly IShellViewModel _shellViewModel;
        private readonly IModelService _modelService;
        private readonly ISettingsService _settingsService;
        private readonly ILoggerService _loggerService;
        private readonly IMonitorDialog _monitorDialog;

        public ConfigurationController(IShellViewModel shellViewModel, IModelService modelService,
            ISettingsService settingsService, ILoggerService loggerService, IMonitorDialog monitorDialog)
        {
            _shellViewModel = shellViewModel;
            _modelService = modelService;
            _settingsService = settingsService;
            _loggerService = loggerService;
            _monitorDialog = monitorDialog;
        }

        public void LoadMonitorConfiguration()
        {
            FileSelectionResult result = _monitorDialog.OpenFileDialog(Resources.OpenConfiguration_DialogTitle,
                Resources.OpenConfiguration_FileFilter);
            // A cancelled or failed dialog leaves the current configuration loaded.
            if (result.Success)
            {
                LoadConfiguration(result.FileName);
            }
        }

        public void ReloadRecentConfigurations()
        {
            // The shell's collection is refilled in place so that menus bound to it update; the
            // stored list is copied with ToList before iterating.
            _shellViewModel.RecentConfigurations.Clear();
            foreach (string path in _settingsService.RecentConfigurations().ToList())
            {
                // RecognizesAccessKey is off so that underscores in paths are shown as text rather
                // than taken as access keys; each command captures its own path.
                _shellViewModel.RecentConfigurations.Add(new MenuItemViewModel
                {
                    Header = path,
                    RecognizesAccessKey = false,
                    Command = new DelegateCommand(() => LoadConfiguration(path))
                });
            }
        }

        private void LoadConfiguration(string path)
        {
            // Saving comes before the load, while the model that owns that state is still current.
            _shellViewModel.SavePersistency();
            try
            {
                _modelService.LoadModel(path);
            }
            catch (Exception exception)
            {
                // The log gets the inner exception's message when there is one, otherwise the
                // outer message; the user sees a fixed error text. Returning here skips the recent
                // list and the restore of the shell's state.
                _loggerService.LogError(this, exception.InnerException?.Message ?? exception.Message);
                _monitorDialog.ShowError(this, Resources.LoadConfigurationErrorDialogTitle,
                    Resources.LoadConfigurationErrorDialogMessage);
                return;
            }

            // Only a model that loaded without an exception is added to the recent configurations,
            // before the shell restores its layout and panels.
            _settingsService.AddRecentlyOpenedConfiguration(path);
            _shellViewModel.LoadPersistency();
        }
    }
}
