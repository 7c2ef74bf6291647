/*
 * Loads a script file through the scripting service and blocks until loading finishes. If the
 * script loaded and compiled without errors, it runs each script method one after another,
 * blocking on each run. Failures surface as ScriptExecutorException, which the module rethrows
 * unchanged.
 */
using Jaldanex.Guide.Monitor.Commandline.Exceptions;
using Jaldanex.Guide.Monitor.Scripting;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Utilities;
using log4net;
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Scripting.Model;

namespace Jaldanex.Guide.Monitor.Commandline.ScriptExecutor
{
    [Export(typeof(IScriptExecutor))]
    internal class ScriptExecutor : IScriptExecutor
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ScriptExecutor));

        private readonly IScriptingService _scriptingService;
        private readonly IFileService _fileService;

        [ImportingConstructor]
        public ScriptExecutor(IScriptingService scriptingService, IFileService fileService)
        {
            _scriptingService = scriptingService;
            _fileService = fileService;
        }

        public void ExecuteAll(string scriptPath, IScriptLogger scriptLogger)
        {
            // The existence check sits outside the try, so its exception is thrown directly
            // instead of being wrapped again below.
            if (!ValidateScriptPath(scriptPath))
                throw new ScriptExecutorException("Script file not found: " + scriptPath);
            try
            {
                IScript scriptToExecute = _scriptingService.CreateScript(scriptLogger);
                scriptToExecute.LoadScriptAsync(scriptPath).Wait();
                // If loading or compiling reported errors, no method runs and the call returns
                // without throwing.
                if (IsScriptExecutable(scriptToExecute))
                {
                    // Each method finishes before the next one starts, in the order of
                    // ScriptMethods.
                    foreach (ScriptMethod method in scriptToExecute.ScriptMethods)
                        scriptToExecute.StartScriptAsync(method).Wait();
                }
            }
            catch (Exception e)
            {
                // Exceptions from Wait arrive wrapped in AggregateException, so the message here
                // is that wrapper's, and the original stays reachable through the inner exception.
                throw new ScriptExecutorException(e.Message,e);
            }

        }

        private bool IsScriptExecutable(IScript scriptToExecute)
        {
            // A null error list counts the same as an empty one.
            bool printResult = (scriptToExecute.LoadErrors == null || scriptToExecute.LoadErrors.Count == 0) &&
                               (scriptToExecute.CompilerErrors == null || scriptToExecute.CompilerErrors.Count == 0);

            return printResult;
        }

        private bool ValidateScriptPath(string scriptPath)
        {
            return _fileService.FileExists(scriptPath);
        }
    }
}
