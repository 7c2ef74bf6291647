/*
 * MEF-exported entry point that delegates script creation to the imported IScriptFactory. Each
 * call returns a new Script with its own watcher, bound to the given logger.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Monitor.Scripting.Utilities;

namespace Jaldanex.Guide.Monitor.Scripting
{
    [Export(typeof(IScriptingService))]
    internal class ScriptingService : IScriptingService
    {
        private readonly IScriptFactory _scriptFactory;

        [ImportingConstructor]
        internal ScriptingService(IScriptFactory scriptFactory)
        {
            _scriptFactory = scriptFactory;
        }

        public IScript CreateScript(IScriptLogger scriptLogger)
        {
            return _scriptFactory.CreateScript(scriptLogger);
        }
    }
}
