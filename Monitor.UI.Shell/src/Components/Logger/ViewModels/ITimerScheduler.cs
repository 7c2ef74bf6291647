/*
 * Contract for a timer that is given an interval and an action, then started or stopped.
 */
using System;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    internal interface ITimerScheduler
    {
        void SetHandler(int interval, Action scheduledAction);
        void Start();
        void Stop();
    }
}
