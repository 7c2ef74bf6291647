/*
 * Declares creation of an IScript from a given IScriptLogger, with the same signature as
 * IScriptingService.CreateScript.
 */
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.Output;

namespace Jaldanex.Guide.Monitor.Scripting.Utilities
{
    internal interface IScriptFactory
    {
        IScript CreateScript(IScriptLogger scriptLogger);
    }
}
