/*
 * Exposes a WPF Dispatcher and runs callbacks on its thread, through Invoke or as queued
 * DispatcherOperations, optionally at a chosen priority.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Threading;

namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
    public interface IUiDispatcher
    {
        Dispatcher Dispatcher { get; }

        void Invoke(Action callback);

        DispatcherOperation InvokeAsync(Action callback);

        DispatcherOperation InvokeAsync(Action callback, DispatcherPriority priority);
    }
}
