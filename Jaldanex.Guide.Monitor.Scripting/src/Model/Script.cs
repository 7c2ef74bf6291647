/*
 * Manages one script file from start to finish. LoadScriptAsync compiles the file on the thread
 * pool, stores the discovered methods and the errors, logs the build outcome and arms a file
 * watcher. The watcher reloads the script when the file changes or is renamed back into place, and
 * reports deletion through ScriptChanged. StartScriptAsync creates a fresh monitor context for
 * each run and keeps it so that AbortScriptExecution can cancel it. Execution failures are logged,
 * not thrown. Each load raises CompilationStarted before compiling and CompilationFinished after
 * the results are stored and logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Jaldanex.Guide.Monitor.Scripting.Executor;
using Jaldanex.Guide.Monitor.Scripting.Exceptions;
using Jaldanex.Guide.Monitor.Scripting.Loader;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Scripting.Utilities;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Scripting.Model
{
    internal class Script : IScript
    {
        public event EventHandler<ScriptChangeEventArgs> ScriptChanged;
        public event EventHandler<ScriptCompilationEventArgs> CompilationStarted;
        public event EventHandler<ScriptCompilationEventArgs> CompilationFinished;

        /// <summary>
        /// These four properties are replaced as a set on each load by UpdateScriptInternals.
        /// </summary>
        public IEnumerable<ScriptMethod> ScriptMethods { get; set; }
        public System.CodeDom.Compiler.CompilerErrorCollection CompilerErrors { get; set; }
        public System.CodeDom.Compiler.CompilerErrorCollection CompilerWarnings { get; set; }
        public List<LoadError> LoadErrors { get; private set; }

        private readonly IRefreshWatcher _refreshWatcher;
        private readonly IScriptCompiler _scriptCompiler;
        private readonly IMonitorContextFactory _contextFactory;
        private readonly IScriptMethodExecutor _executor;
        private readonly IBuildStatusLogger _buildStatusLogger;
        private readonly IScriptLogger _scriptOutputLogger;
        /// <summary>
        /// Holds the context of the most recent run, and StartScriptAsync replaces it on every
        /// call.
        /// </summary>
        private IMonitorContextInternal _monitorContext;

        internal Script(IRefreshWatcher refreshWatcher, IScriptCompiler scriptCompiler, IMonitorContextFactory contextFactory, IScriptMethodExecutor executor, IScriptLogger scriptLogger, IBuildStatusLogger buildStatusLogger)
        {
            // Initialize members
            _refreshWatcher = refreshWatcher;
            _scriptCompiler = scriptCompiler;
            _contextFactory = contextFactory;
            _executor = executor;
            _scriptOutputLogger = scriptLogger;
            _buildStatusLogger = buildStatusLogger;
            // Stays null until the first run, so AbortScriptExecution does nothing before then.
            _monitorContext = null;

            // Initialize methods
            _buildStatusLogger.Init(scriptLogger);
        }

        public System.Threading.Tasks.Task LoadScriptAsync(string scriptPath)
        {
            // LoadScript runs synchronously inside the task, so any exception it throws faults the
            // returned task.
            return System.Threading.Tasks.Task.Factory.StartNew(() => LoadScript(scriptPath));
        }

        public async System.Threading.Tasks.Task StartScriptAsync(ScriptMethod scriptMethod)
        {
            try
            {
                _scriptOutputLogger.LogInfo($"Start script '{scriptMethod?.Class.Name}::{scriptMethod?.Method.Name}'");

                // The context is stored in a field, not a local, so a concurrent
                // AbortScriptExecution call can reach it.
                _monitorContext = _contextFactory?.CreateMonitorContext(_scriptOutputLogger);
                await _executor.ExecuteMethodAsync(scriptMethod, _monitorContext);
            }
            catch (Exception e)
            {
                // The returned task completes normally even when the script fails or is cancelled,
                // because the error only reaches the log.
                HandleException(e);
            }
            finally
            {
                // The finally block writes the closing message and a blank line after success,
                // failure and cancellation alike.
                _scriptOutputLogger.LogInfo("Finished script");
                _scriptOutputLogger.LogUnformatted(Environment.NewLine);
            }
        }

        public void AbortScriptExecution()
        {
            try
            {
                _scriptOutputLogger.LogInfo("Request script cancellation");
                // Cancellation only takes effect through the script's token, and the executor's
                // Wait also observes it.
                _monitorContext?.RequestCancellation();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        private void LoadScript(string scriptPath)
        {
            // The watcher is stopped here and restarted in SubscribeToChanges. This way every load
            // re-arms it for the current path, including reloads started from the watcher's own
            // callbacks.
            UnsubscribeFromChanges();

            _scriptOutputLogger.LogMessage("Build started: " + scriptPath, Severity.Info);
            CompilationStarted.Raise(this, new ScriptCompilationEventArgs(scriptPath));

            SubscribeToChanges(scriptPath);

            ScriptCompilationResult compilationResult = _scriptCompiler?.CompileScript(scriptPath);
            // Results are stored before logging and before CompilationFinished fires, so handlers
            // already see the new ScriptMethods and errors.
            UpdateScriptInternals(compilationResult);

            _buildStatusLogger.DisplayBuildResults(compilationResult);
            CompilationFinished.Raise(this, new ScriptCompilationEventArgs(scriptPath));
        }

        /// <summary>
        /// Dispatches exceptions recursively. Suppose a script's task faults with a
        /// ScriptExecutionException. Wait wraps it in an AggregateException, and await rethrows
        /// that wrapper. Each inner exception is then handled, which logs the message. A
        /// synchronous throw from a non-async script method instead arrives as a
        /// TargetInvocationException from Invoke and is unwrapped to its InnerException.
        /// </summary>
        private void HandleException(Exception ex)
        {
            var exceptionType = ex.GetType();

            if (ex is AggregateException aggregateEx)
            {
                foreach (var innerEx in aggregateEx.InnerExceptions)
                {
                    HandleException(innerEx);
                }
                return;
            }
            
            // The comparisons use exact types, so subclasses do not match. A
            // TaskCanceledException, although derived from OperationCanceledException, falls
            // through to the last branch and produces no output. Subclasses of
            // ScriptExecutionException reach the generic error branch.
            if (exceptionType == typeof(ScriptExecutionException))
            {
                _scriptOutputLogger.LogError(ex.Message);
            }
            else if (exceptionType == typeof(OperationCanceledException))
            {
                _scriptOutputLogger.LogWarning("Script execution cancelled");
            }
            else if (exceptionType == typeof(System.Reflection.TargetInvocationException))
            {
                HandleException(ex.InnerException);
            }
            else if (exceptionType != typeof(System.Threading.Tasks.TaskCanceledException))
            {
                // Any other exception logs only its Message, without a stack trace.
                _scriptOutputLogger.LogError(ex.Message);
            } // Otherwise nothing to do, since the thread is finished
        }

        /// <summary>
        /// The watcher is initialised for the path, given three callbacks and then started. The
        /// callbacks capture this load's scriptPath.
        /// </summary>
        private void SubscribeToChanges(string scriptPath)
        {
            _refreshWatcher.InitializeAutoRefresh(scriptPath);

            _refreshWatcher.RegisterChangeInstruction(path =>
            {
                // A change reloads synchronously on the watcher's callback thread, which also
                // stops and re-arms the watcher, and then raises Changed.
                LoadScript(path);
                Notify(ScriptChangeEventArgs.ScriptChangeType.Changed, new List<string> {path});
            });
            _refreshWatcher.RegisterRenameInstruction((oldName, newName) =>
            {
                // Example: while "a.cs" is watched, renaming "tmp.cs" to "a.cs" reloads it.
                // Renaming "a.cs" to "b.cs" is reported as a deletion of "a.cs". A rename that
                // involves neither name is ignored.
                if (newName == scriptPath)
                {
                    LoadScript(newName);
                    Notify(ScriptChangeEventArgs.ScriptChangeType.Changed, new List<string> { newName });
                }
                else if (oldName == scriptPath)
                {
                    _scriptOutputLogger.LogError("The selected script file could not be found.");
                    Notify(ScriptChangeEventArgs.ScriptChangeType.Deleted, new List<string> { scriptPath });
                }
            });
            // A deletion only logs and notifies. ScriptMethods and the error lists keep the values
            // from the last load.
            _refreshWatcher.RegisterDeletionInstruction(path =>
            {
                _scriptOutputLogger.LogError("The selected script file could not be found.");
                Notify(ScriptChangeEventArgs.ScriptChangeType.Deleted, new List<string> { path });
            });
            
            _refreshWatcher.Start();
        }

        private void UnsubscribeFromChanges()
        {
            _refreshWatcher.Stop();
        }

        private void Notify(ScriptChangeEventArgs.ScriptChangeType changeType, IList<string> fileNames)
        {
            ScriptChanged.Raise(this, new ScriptChangeEventArgs(changeType, fileNames));
        }

        private void UpdateScriptInternals(ScriptCompilationResult compilationResult)
        {
            // The compilation result's Path is not stored on the script.
            ScriptMethods = compilationResult.ScriptMethods;
            CompilerErrors = compilationResult.CompilerErrors;
            LoadErrors = compilationResult.LoadErrors;
            CompilerWarnings = compilationResult.CompilerWarnings;
        }
    }
}
