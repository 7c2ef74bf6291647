// Stand-in for the Studio editor (host program, not in this repository): actions the Studio's task manager runs.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Studio.TaskManager
{
    public class DelegateAction<T>
    {
        private readonly Func<T> _function;
        private readonly CancellationToken _cancellationToken;

        public DelegateAction(Func<T> function, string name, CancellationToken cancellationToken, bool showProgress)
        {
            _function = function;
            Name = name;
            _cancellationToken = cancellationToken;
        }

        public string Name { get; }

        /// <summary>Runs the function on a worker thread.</summary>
        public Task<T> ExecuteParallel()
        {
            return Task.Run(_function, _cancellationToken);
        }
    }
}
