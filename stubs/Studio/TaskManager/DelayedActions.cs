// Stand-in for the Studio editor (host program, not in this repository): actions without a result, their
// delayed run, and the limiter that runs an action at most once per delay however often it is asked for.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Studio.TaskManager
{
    public interface IAction : IBaseAction
    {
        void Execute();
    }

    public class DelegateAction : IAction
    {
        private readonly Action _action;

        public DelegateAction(Action action, string name, CancellationToken cancellationToken, bool isBlocking)
        {
            _action = action;
            Name = name;
            CancellationToken = cancellationToken;
            IsBlocking = isBlocking;
        }

        public string Name { get; }

        public CancellationToken CancellationToken { get; }

        public bool IsBlocking { get; }

        public void Execute()
        {
            _action();
        }
    }

    public static class DelayedTaskManagerExtensions
    {
        /// <summary>Runs the action on a worker thread after the delay (milliseconds).</summary>
        public static Task ExecuteParallelWithDelay(this ITaskManager taskManager, IAction action, int delay)
        {
            return Task.Delay(delay, action.CancellationToken).ContinueWith(_ => action.Execute(), action.CancellationToken,
                TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }
    }

    public class ActionLimiter<T>
    {
        private readonly object _lock = new object();
        private int _delay;
        private DelegateAction<T> _action;
        private bool _scheduled;

        public ActionLimiter(ITaskManager taskManager)
        {
        }

        public void Init(int delay, DelegateAction<T> action)
        {
            lock (_lock)
            {
                _delay = delay;
                _action = action;
            }
        }

        /// <summary>Runs the action once the delay has passed; requests made meanwhile join that run.</summary>
        public void PerformAction()
        {
            lock (_lock)
            {
                if (_action == null || _scheduled)
                {
                    return;
                }

                _scheduled = true;
            }

            Task.Delay(_delay).ContinueWith(_ =>
            {
                lock (_lock)
                {
                    _scheduled = false;
                }

                return _action.ExecuteParallel();
            }).Unwrap();
        }
    }
}
