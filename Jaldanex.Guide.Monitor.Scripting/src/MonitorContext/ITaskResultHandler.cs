/*
 * Declares a handler that creates TaskCompletionSources by key, sets their results by key and
 * cancels its tasks. It also declares a Mode enum for state enter and exit, current state, and
 * state-machine start and stop.
 */
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    internal interface ITaskResultHandler<TKeytype, TSourcetype>
    {
        void CancelTasks();
        bool SetResult(TKeytype key, TSourcetype value);
        TaskCompletionSource<TSourcetype> CreateTaskCompletionSource(TKeytype key);
    }

    internal enum Mode
    {
        Enter,
        Exit,
        CurrentState,
        StatemachineStarted,
        StatemachineStopped,
    }
}
