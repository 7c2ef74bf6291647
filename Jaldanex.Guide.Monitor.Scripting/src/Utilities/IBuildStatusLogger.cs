/*
 * Declares a logger that receives an IScriptLogger through Init and displays script compilation
 * results.
 */
using Jaldanex.Guide.Monitor.Scripting.Loader;
using Jaldanex.Guide.Monitor.Scripting.Output;

namespace Jaldanex.Guide.Monitor.Scripting.Utilities
{
    internal interface IBuildStatusLogger
    {
        void Init(IScriptLogger scriptLogger);
        void DisplayBuildResults(ScriptCompilationResult compilationResult);
    }
}
