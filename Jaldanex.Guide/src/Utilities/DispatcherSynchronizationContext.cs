using System.Threading;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Custom <see cref="SynchronizationContext"/> implementation to make the UI Dispatcher respectively our custom <see cref="IDispatcher"/> interface available for inter-thread
    /// communication.
    /// I.e. this class provides a platform independant means for tasks to switch (back) to the UI thread within their execution chains.
    /// </summary>
    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherSynchronizationContext"/> class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher  All continuations will be executed synchronously using the dispatcher (within the UI thread).</param>
        public DispatcherSynchronizationContext(IDispatcher dispatcher)
        {
            Precondition.IsNotNull(dispatcher, nameof(dispatcher));
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Synchronously invokes a delegate within the dispatchers context/thread.
        /// </summary>
        /// <param name="d">The delegate to be invoked on the target thread.</param>
        /// <param name="state">Optional state parameter passed to the delegate when invokes.</param>
        public override void Send(SendOrPostCallback d, object state)
        {
            _dispatcher.Invoke(() => d(state));
        }

        /// <summary>
        /// Asynchronously posts a delegate within the dispatchers context/thread.
        /// </summary>
        /// <param name="d">The delegate to be invoked on the target thread.</param>
        /// <param name="state">Optional state parameter passed to the delegate when invokes.</param>
        public override void Post(SendOrPostCallback d, object state)
        {
            _dispatcher.InvokeAsync(() => d(state));
        }

        /// <summary>
        /// Creates a new copy of this <see cref="DispatcherSynchronizationContext"/> instance.
        /// </summary>
        /// <returns>A new <see cref="DispatcherSynchronizationContext"/> instance, initialized with the same <see cref="IDispatcher"/>.</returns>
        public override SynchronizationContext CreateCopy()
        {
            return new DispatcherSynchronizationContext(_dispatcher);
        }
    }
}
