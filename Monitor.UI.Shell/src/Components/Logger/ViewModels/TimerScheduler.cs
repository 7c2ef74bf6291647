/*
 * Wraps a System.Threading.Timer so that one handler can be set, then started and stopped, with
 * all state changes under a single lock. The timer created in the constructor does not fire until
 * Start calls Change.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    /// <summary>
    /// Runs the handler on a pool thread every interval while started. Start on a started
    /// scheduler keeps the running period, so frequent starts do not postpone the handler.
    /// </summary>
    [Export(typeof(ITimerScheduler))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class TimerScheduler : ITimerScheduler
    {
        private readonly object _lock = new object();
        private readonly Timer _timer;
        private int _interval;
        private Action _scheduledAction;
        private bool _isRunning;

        public TimerScheduler()
        {
            _timer = new Timer(OnTick);
        }

        public void SetHandler(int interval, Action scheduledAction)
        {
            lock (_lock)
            {
                _interval = interval;
                _scheduledAction = scheduledAction;
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                if (_isRunning)
                {
                    return;
                }
                _isRunning = true;
                // Due time and period are both the interval, so the first tick comes one interval
                // after Start. Without a prior SetHandler the interval is zero, and the timer then
                // fires once immediately and does not repeat.
                _timer.Change(_interval, _interval);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _isRunning = false;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void OnTick(object state)
        {
            // The handler is read under the lock but invoked outside it, so a slow handler does
            // not block Start, Stop or SetHandler; a tick that arrives after Stop returns early.
            Action action;
            lock (_lock)
            {
                if (!_isRunning)
                {
                    return;
                }
                action = _scheduledAction;
            }
            action?.Invoke();
        }
    }
}
