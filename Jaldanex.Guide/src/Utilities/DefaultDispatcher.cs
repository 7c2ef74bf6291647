using System;
using System.Windows.Threading;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Default implementation of the <see cref="IDispatcher"/> interface.
    /// </summary>
    public class DefaultDispatcher : IDispatcher
    {
        /// <summary>
        /// Gets a dispatcher for the current thread.
        /// </summary>
        public static DefaultDispatcher Current
        {
            get { return new DefaultDispatcher(Dispatcher.CurrentDispatcher); }
        }

        /// <summary>
        /// Gets the dispatcher.
        /// </summary>
        public Dispatcher Dispatcher { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultDispatcher"/> class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        private DefaultDispatcher(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        /// <summary>
        /// Invokes an action synchonously on the UI thread.
        /// </summary>
        /// <param name="callback">The action.</param>
        public void Invoke(Action callback)
        {
            Dispatcher.Invoke(callback);
        }

        /// <summary>
        /// Invokes an action asynchonously on the UI thread.
        /// </summary>
        /// <param name="callback">The action.</param>
        /// <returns>The <see cref="DispatcherOperation"/>.</returns>
        public DispatcherOperation InvokeAsync(Action callback)
        {
            return Dispatcher.InvokeAsync(callback);
        }

        /// <summary>
        /// Invokes an action asynchonously on the UI thread.
        /// </summary>
        /// <param name="callback">The action.</param>
        /// <param name="priority">The priority of the call.</param>
        /// <returns>The <see cref="DispatcherOperation"/>.</returns>
        public DispatcherOperation InvokeAsync(Action callback, DispatcherPriority priority)
        {
            return Dispatcher.InvokeAsync(callback, priority);
        }
    }
}
