namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    using System.Collections.Concurrent;
    using System.Threading.Tasks;

    internal class TaskResultHandler<TKeytype, TSourcetype> : ITaskResultHandler<TKeytype, TSourcetype>
    {
        /// <summary>
        /// Translates a state unique parameter to a task completion source.
        /// </summary>
        private readonly ConcurrentDictionary<TKeytype, TaskCompletionSource<TSourcetype>> _waitHandles;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskResultHandler{TKeytype, TSourcetype}"/> class.
        /// </summary>
        public TaskResultHandler()
        {
            this._waitHandles = new ConcurrentDictionary<TKeytype, TaskCompletionSource<TSourcetype>>();
        }

        /// <summary>
        /// Set the result for the given task completionsource.
        /// </summary>
        /// <param name="key">Key to retrieve the task completionsource.</param>
        /// <param name="value">Result with which the task completion source should be set.</param>
        /// <returns>If the key is found to call setresult on it.</returns>
        public bool SetResult(TKeytype key, TSourcetype value)
        {
            if (this._waitHandles.TryRemove(key, out var taskCompletionSource))
            {
                taskCompletionSource.SetResult(value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates and adds a TaskCompletionSource with Statekey parameter to the waithandles.
        /// </summary>
        /// <param name="key">Stateunique key.</param>
        /// <returns>TaskCompletionSource.</returns>
        public TaskCompletionSource<TSourcetype> CreateTaskCompletionSource(TKeytype key)
        {
            var tcs = this._waitHandles.GetOrAdd(key, _ => new TaskCompletionSource<TSourcetype>());

            return tcs;
        }

        /// <summary>
        /// Cancels all tasks and removes them from the Dictionary.
        /// </summary>
        public void CancelTasks()
        {
            foreach (var entry in this._waitHandles)
            {
                if (this._waitHandles.TryRemove(entry.Key, out var task))
                {
                    task.TrySetCanceled();
                }
            }
        }
    }
}
