// Stand-in for the Studio editor (host program, not in this repository): running work on the UI thread once
// the UI is idle.
using System;
using System.Windows.Threading;

namespace Jaldanex.Guide.Utilities
{
    public static class DispatcherExtensions
    {
        public static DispatcherOperation InvokeUiBackgroundAsync(this IDispatcher dispatcher, Action callback)
        {
            return dispatcher.Dispatcher.InvokeAsync(callback, DispatcherPriority.Background);
        }
    }
}
