using System;
using System.ComponentModel.Composition;
using System.Windows.Threading;

using Application = System.Windows.Application;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    /// <summary>
    /// Wrapper around wpf threading classes.
    /// </summary>
    [Export(typeof(IUiDispatcher))]
    internal class WpfUiDispatcher : IUiDispatcher
    {
        /// <summary>
        /// Gets the wbf dispatcher.
        /// </summary>
        public Dispatcher Dispatcher => Application.Current.Dispatcher;

        /// <summary>
        /// Invokes the callback the dispathcer
        /// </summary>
        /// <param name="callback">The callback to invoke.</param>
        public void Invoke(Action callback)
        {
            Dispatcher.Invoke(callback);
        }

        /// <summary>
        /// Invokes the callback asynchronously.
        /// </summary>
        /// <param name="callback">The callback to invoke.</param>
        /// <returns>The dispatcher operation.</returns>
        public DispatcherOperation InvokeAsync(Action callback)
        {
            return Dispatcher.InvokeAsync(callback);
        }

        /// <summary>
        /// Invokes the callback asynchronously.
        /// </summary>
        /// <param name="callback">The callback to invoke.</param>
        /// <returns>The dispatcher operation.</returns>
        public DispatcherOperation InvokeAsync(Action callback, DispatcherPriority priority)
        {
            return Dispatcher.InvokeAsync(callback, priority);
        }
    }
}
