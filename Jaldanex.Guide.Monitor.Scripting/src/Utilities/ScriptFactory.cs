/*
 * Builds Script instances that share the imported compiler, context factory and executor. Each
 * script gets its own RefreshWatcher over a new FileService and its own BuildStatusLogger.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Scripting.Executor;
using Jaldanex.Guide.Monitor.Scripting.Loader;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Scripting.Utilities
{
    [Export(typeof(IScriptFactory))]
    internal class ScriptFactory : IScriptFactory
    {
        private readonly IScriptCompiler _scriptCompiler;
        private readonly IMonitorContextFactory _contextFactory;
        private readonly IScriptMethodExecutor _scriptMethodExecutor;

        [ImportingConstructor]
        internal ScriptFactory(IScriptCompiler scriptCompiler, IMonitorContextFactory contextFactory, IScriptMethodExecutor executor)
        {
            _scriptCompiler = scriptCompiler;
            _contextFactory = contextFactory;
            _scriptMethodExecutor = executor;
        }

        public IScript CreateScript(IScriptLogger scriptLogger)
        {
            // A new watcher per script means that each script watches only its own file. A new
            // BuildStatusLogger means build results go to this script's logger, which the Script
            // constructor passes to Init.
            return new Script(new RefreshWatcher(new FileService()), _scriptCompiler, _contextFactory, _scriptMethodExecutor, scriptLogger, new BuildStatusLogger());
        }
    }
}
