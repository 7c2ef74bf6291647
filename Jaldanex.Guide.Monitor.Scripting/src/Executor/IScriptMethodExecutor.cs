/*
 * Declares asynchronous execution of one script method against a monitor context instance supplied
 * by the caller.
 */
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;

namespace Jaldanex.Guide.Monitor.Scripting.Executor
{
    internal interface IScriptMethodExecutor
    {
        Task ExecuteMethodAsync(ScriptMethod scriptMethod, IMonitorContext apiInstance);
    }
}
