/*
 * Runs one script method on a background task and keeps that task alive until the script's own
 * Task finishes. A fresh instance of the declaring class is created for each run, the method is
 * invoked with the monitor context, and the returned task is waited on with the context's
 * cancellation token.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Scripting.Model;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Scripting.Executor
{
    [Export(typeof(IScriptMethodExecutor))]
    internal class ScriptMethodExecutor : IScriptMethodExecutor
    {
        public Task ExecuteMethodAsync(ScriptMethod scriptMethod, IMonitorContext apiInstance)
        {
            Precondition.IsNotNull(scriptMethod, nameof(scriptMethod));
            Precondition.IsNotNull(apiInstance, nameof(apiInstance));

            return Task.Factory.StartNew(() =>
            {
                // Activator.CreateInstance(Type) needs a public parameterless constructor on the
                // script class. No instance is shared between runs.
                var caller = Activator.CreateInstance(scriptMethod.Class);
                var method = scriptMethod.Method;

                // dynamic dispatch so we can wait and catch possible exceptions
                dynamic task = method.Invoke(caller, new object[] {apiInstance});
                // Wait rethrows a faulted script task as an AggregateException and throws
                // OperationCanceledException on cancellation. Script.HandleException unwraps both
                // cases.
                task.Wait(apiInstance.CancellationToken);
            }, apiInstance.CancellationToken);
        }
    }
}
