/*
 * Contract wrapping a WPF Dispatcher so UI-thread work can run synchronously or be queued
 * asynchronously, with an optional priority.
 */
using System;
using System.Windows.Threading;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    public interface IUiDispatcher
    {
        Dispatcher Dispatcher { get; }
        void Invoke(Action callback);
        DispatcherOperation InvokeAsync(Action callback);
        DispatcherOperation InvokeAsync(Action callback, DispatcherPriority priority);
    }
}
