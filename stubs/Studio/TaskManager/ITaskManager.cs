// Stand-in for the Studio editor (host program, not in this repository): the task manager, which runs
// actions on worker threads.
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Studio.TaskManager
{
    public interface IBaseAction
    {
        string Name { get; }

        CancellationToken CancellationToken { get; }

        /// <summary>Whether the Studio blocks input while the action runs.</summary>
        bool IsBlocking { get; }
    }

    public interface IAction<out T> : IBaseAction
    {
        T Execute();
    }

    public interface ITaskManager
    {
        Task<T> ExecuteParallel<T>(IAction<T> action);
    }

    [Export(typeof(ITaskManager))]
    public class StudioTaskManager : ITaskManager
    {
        public Task<T> ExecuteParallel<T>(IAction<T> action)
        {
            return Task.Run(() => action.Execute(), action.CancellationToken);
        }
    }

    public static class TaskExtensions
    {
        public static Task CompletedTask => Task.CompletedTask;

        /// <summary>Lets the task run on; its fault is written to the trace.</summary>
        public static void FireAndForget(this Task task)
        {
            task.ContinueWith(t => System.Diagnostics.Trace.TraceError(t.Exception?.ToString()), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
