/*
 * Timer abstraction: set Interval, start or stop it directly or through IsEnabled, and handle
 * Tick.
 */
using System;

namespace Jaldanex.Guide.Ui.Tools
{
    public interface IDispatcherTimer
    {
        TimeSpan Interval { get; set; }

        bool IsEnabled { get; set; }

        event EventHandler Tick;

        void Start();

        void Stop();
    }
}
