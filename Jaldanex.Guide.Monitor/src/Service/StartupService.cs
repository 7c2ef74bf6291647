/*
 * Applies the command-line options once application startup has completed, in a fixed order. It
 * loads the model from the configuration file if one is given, then sets the culture, then
 * connects if a connection string is given. The connect step needs the loaded model's ModelId, so
 * the configuration must be loaded first. Each step catches and logs its own exceptions, so one
 * failure does not stop the later steps.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using Jaldanex.Guide.Module;
using Prism.Mef.Modularity;
using log4net;
using Jaldanex.Guide.Monitor.Properties;

namespace Jaldanex.Guide.Monitor.Service
{
    [ModuleExport(typeof(StartupService))]
    public class StartupService : GuideModule
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(StartupService));

        private readonly IModelService _modelService;
        private readonly IConnectionService _connectionService;

        private readonly ServiceCommandLineOptions _commandLineOptions;

        [ImportingConstructor]
        public StartupService(IApplicationLifecycleManager lifecycleManager, IModelService modelService,
            IConnectionService connectionService, ServiceCommandLineOptions commandLineOptions) : base(lifecycleManager)
        {
            _modelService = modelService;
            _connectionService = connectionService;
            _commandLineOptions = commandLineOptions;
        }

        public override void StartUpComplete()
        {
            var localeString = _commandLineOptions.LocaleString;
            var fileName = _commandLineOptions.ConfigFile;
            var connectionString = _commandLineOptions.ConnectionString;

            if (fileName != null)
            {
                LoadConfiguration(fileName);
            }
            // Runs even without a locale option, falling back to the stored UiLanguage setting.
            LoadLocalization(localeString);
            if (connectionString != null)
            {
                Connect(connectionString);
            }
        }

        private void LoadLocalization(string localeString)
        {
            try
            {
                if (localeString != null)
                {
                    Settings.Default.UiLanguage = localeString;
                }
                var culture = new CultureInfo(Settings.Default.UiLanguage);
                // These defaults apply to threads that have not set their own culture, so later
                // background work uses the same culture.
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
            }
            catch (Exception e)
            {
                // An unknown culture name throws here and is only logged, leaving the culture
                // unchanged.
                Logger.Error(string.Format("Unable to set the localization {0}", localeString), e);
            }
        }

        private void Connect(string connectionString)
        {
            // Expects "host:port", for example "localhost:5000" gives host "localhost" and port
            // 5000; a missing colon or a non-numeric port throws inside the try and is logged.
            var rawConnectData = connectionString.Split(':');
            try
            {
                // The connection needs the model's ModelId, so without a loaded model it logs and
                // gives up.
                if (!_modelService.ModelIsLoaded)
                {
                    Logger.Error("Failed to connect. GUIDE Model not loaded.");
                    return;
                }
                var connectTask = _connectionService.ConnectAsync(rawConnectData[0],
                    Convert.ToInt32(rawConnectData[1]), _modelService.Model.ModelId);
                // Blocks until the connect finishes, and its failures surface as an
                // AggregateException caught below.
                connectTask.Wait();
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Unable to connect to {0}", connectionString), e);
            }
        }

        private void LoadConfiguration(string fileName)
        {
            try
            {
                // A load failure is only logged, so startup continues with localization and the
                // connect attempt.
                _modelService.LoadModel(fileName);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Unable to load configuration {0}", fileName), e);
            }
        }
    }
}
