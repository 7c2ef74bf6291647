using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.Output;

namespace Jaldanex.Guide.Monitor.Scripting
{
    /// <summary>
    /// The interface to create scripts and handle script related operations.
    /// </summary>
    public interface IScriptingService
    {
        /// <summary>
        /// Create a new script.
        /// </summary>
        IScript CreateScript(IScriptLogger scriptLogger);
    }
}
