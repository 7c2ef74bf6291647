/*
 * Contract for loading and running a script file with a given logger.
 */
using Jaldanex.Guide.Monitor.Scripting.Output;

namespace Jaldanex.Guide.Monitor.Commandline.ScriptExecutor
{
    internal interface IScriptExecutor
    {
        void ExecuteAll(string scriptPath,IScriptLogger scriptLogger);
    }
}
