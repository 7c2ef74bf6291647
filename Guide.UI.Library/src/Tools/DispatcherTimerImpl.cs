/*
 * Adapts WPF's DispatcherTimer to IDispatcherTimer: each member forwards Interval, IsEnabled,
 * Tick, Start or Stop to the inherited timer.
 */
using System;
using System.Windows.Threading;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// Explicit implementation keeps these members reachable only through an IDispatcherTimer
    /// reference.
    /// </summary>
    internal class DispatcherTimerImpl : DispatcherTimer, IDispatcherTimer
    {
        TimeSpan IDispatcherTimer.Interval
        {
            get => Interval;
            set => Interval = value;
        }

        bool IDispatcherTimer.IsEnabled
        {
            get => IsEnabled;
            set => IsEnabled = value;
        }

        event EventHandler IDispatcherTimer.Tick
        {
            add => Tick += value;
            remove => Tick -= value;
        }

        void IDispatcherTimer.Start()
        {
            Start();
        }

        void IDispatcherTimer.Stop()
        {
            Stop();
        }
    }
}
