/*
 * Runs the monitor's command-line mode once application startup has finished. It first applies the
 * locale. If a script, config or connection option was given, it then loads the model from the
 * config file and connects to the process at host:port. The script runs only when that connection
 * succeeded. StartUpComplete logs by message any exception thrown in these steps instead of
 * propagating it.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Monitor.Commandline.Output;
using Jaldanex.Guide.Monitor.Commandline.ScriptExecutor;
using Jaldanex.Guide.Monitor.Commandline.Exceptions;
using Jaldanex.Guide.Monitor.Scripting;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Service.Exceptions;
using Prism.Mef.Modularity;
using log4net;

namespace Jaldanex.Guide.Monitor.Commandline
{
    [ModuleExport(typeof(MonitorCommandLineModule))]
    internal class MonitorCommandLineModule : GuideModule
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MonitorCommandLineModule));

        private readonly IModelService _modelService;
        private readonly IConnectionService _connectionService;
        private readonly MonitorCommandLineOptions _commandLineOptions;
        private readonly IScriptExecutor _scriptExecutor;
        private readonly ISettingsService _settingsService;
        private readonly IScriptLogger _scriptLogger;

        [ImportingConstructor]
        public MonitorCommandLineModule(IApplicationLifecycleManager lifecycleManager,
            IModelService modelService, IConnectionService connectionService, ISettingsService settingsService,
            IScriptExecutor scriptExecutor, MonitorCommandLineOptions commandLineOptions)
            : base(lifecycleManager)
        {
            _modelService = modelService;
            _connectionService = connectionService;
            _commandLineOptions = commandLineOptions;
            _scriptExecutor = scriptExecutor;
            _settingsService = settingsService;
            // The script logger wraps this class's own log4net logger, so script output lands in
            // the same log as the module's errors.
            _scriptLogger = new ScriptCommandLineLogger(Logger);

        }

        /// <summary>
        /// The steps must run in this order: the model is loaded before Connect, which reads its
        /// ModelId, and the script runs only after Connect returns true. Localization runs first,
        /// even when no other option is set.
        /// </summary>
        public override void StartUpComplete()
        {
            try
            {
                LoadLocalization();

                // With none of -s, -o or -c given, the module does nothing further, and -l alone
                // only sets the language.
                if(IsCommandLineOptionsEmpty())
                    return;

                string configFile = _commandLineOptions.ConfigFile;
                string connectionString = _commandLineOptions.ConnectionString;

                LoadConfiguration(configFile);
                if (!Connect(connectionString))
                    return;
                if (_commandLineOptions.ScriptPath != null)
                    ExecuteScript(_commandLineOptions.ScriptPath);
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception is not rethrown, so startup of the
                // application continues.
                Logger.Error(ex.Message);
            }
        }

        private bool IsCommandLineOptionsEmpty()
        {
            return _commandLineOptions.ScriptPath == null && _commandLineOptions.ConfigFile == null &&
                   _commandLineOptions.ConnectionString == null;
        }

        private void LoadLocalization()
        {
            _settingsService.Initialize(_commandLineOptions.LocaleString);
        }

        /// <summary>
        /// A missing -o only logs an error and returns, so StartUpComplete still goes on to
        /// Connect. Any exception from LoadModel is replaced by a ModelNotLoadedException carrying
        /// its message.
        /// </summary>
        private void LoadConfiguration(string fileName)
        {
            try
            {
                if (_commandLineOptions.ConfigFile == null)
                {
                    Logger.Error("Option '-o' not set. Cannot open EB GUIDE Monitor configuration.");
                    return;
                }
                _modelService.LoadModel(fileName);
            }
            catch (Exception e)
            {
                throw new ModelNotLoadedException("Failed to load EB Guide Model! " + e.Message);
            }
        }

        /// <summary>
        /// Parses 'host:port' by splitting on ':', so 'localhost:5000' gives host 'localhost' and
        /// port 5000, then blocks on the async connect through Result. A value with no colon or a
        /// non-numeric port throws, and StartUpComplete logs it.
        /// </summary>
        private bool Connect(string connectionString)
        {
            if (_commandLineOptions.ConnectionString == null)
            {
                Logger.Error("Option '-c' not set. Cannot connect to running EB GUIDE GTF process.");
                return false;
            }
            var connectionCommand = connectionString.Split(':');
            bool result = _connectionService.ConnectAsync(connectionCommand[0], Convert.ToInt32(connectionCommand[1]), _modelService.Model.ModelId).Result;
            return result;
        }

        private void ExecuteScript(string scriptPath)
        {
            try
            {
                // A bare file name has an empty directory part, so 'test.cs' becomes the current
                // directory joined with 'test.cs'. A path with any directory part, relative or
                // absolute, is passed on unchanged.
                string absoluteScriptPath = System.IO.Path.GetDirectoryName(scriptPath) == string.Empty
                ? CombineScriptPathWithCurrentDir(scriptPath) : scriptPath;
                _scriptExecutor.ExecuteAll(absoluteScriptPath, _scriptLogger);
            }
            catch (ScriptExecutorException e)
            {
                // rethrow to propagate inner message
                throw;
            }
            catch (Exception e)
            {
                // A ScriptExecutorException passes through the catch above unchanged. Any other
                // exception is wrapped here with only its message kept, so callers see a single
                // exception type.
                throw new ScriptExecutorException("Error executing script: " + e.Message);
            }

        }
        private static string CombineScriptPathWithCurrentDir(string scriptFileName)
        {
            string currentDir = System.IO.Directory.GetCurrentDirectory();
            return System.IO.Path.Combine(currentDir, scriptFileName);
        }
    }
}
