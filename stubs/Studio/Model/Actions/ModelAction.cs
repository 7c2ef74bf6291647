// Stand-in for the Studio editor (host program, not in this repository): changes of the model run as model
// actions, each in its own write session.
using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions
{
    public enum ExecutionMode
    {
        Default,
        Soft,
        Synchronous,
        Asynchronous,
        Async,
        Interactive,
        FireAndVerifyForChildTypes
    }

    public static class ModelAction
    {
        /// <summary>Runs the change in a new write session, in a new version of the project's database view; the task
        /// ends when the change is done.</summary>
        public static Task Execute(IProjectContext projectContext, Action<IWriteSession> change, ExecutionMode mode = ExecutionMode.Default)
        {
            using (projectContext.DatabaseView.BeginTransaction(nameof(ModelAction)))
            {
                change(new WriteSession());
            }

            return Task.CompletedTask;
        }

        /// <summary>Runs the change in a new write session; the task gives what the change created. As in the Studio,
        /// where the change runs apart from the UI, the task ends after the work the change queued on the UI thread.</summary>
        public static async Task<T> Execute<T>(IProjectContext projectContext, Func<IWriteSession, T> change, ExecutionMode mode = ExecutionMode.Default)
        {
            T created;
            using (projectContext.DatabaseView.BeginTransaction(nameof(ModelAction)))
            {
                created = change(new WriteSession());
            }

            await Task.Yield();
            return created;
        }
    }
}
