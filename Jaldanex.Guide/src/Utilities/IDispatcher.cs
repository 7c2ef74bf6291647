using System;
using System.Windows.Threading;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Enables access to gui application dispatcher
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Dispatcher
        /// </summary>
        Dispatcher Dispatcher { get; }

        /// <summary>
        ///  Executes the specified delegate synchronously on the dispatcher thread.
        /// </summary>
        /// <param name="callback">
        /// Delegate to execute.
        /// </param>
        void Invoke(Action callback);

        /// <summary>
        /// Executes the specified delegate Asynchronously on the dispatcher thread.
        /// </summary>
        /// <param name="callback">
        /// Delegate to execute.
        /// </param>
        /// <returns>
        /// <see cref="DispatcherOperation"/>>
        /// </returns>
        DispatcherOperation InvokeAsync(Action callback);

        /// <summary>
        /// Executes the specified delegate Asynchronously with the specified priority on the dispatcher thread.
        /// </summary>
        /// <param name="callback">
        /// Delegate to execute.
        /// </param>
        ///  <param name="priority">
        /// controls the priority of the operation relative to other pending operations.
        /// </param>
        /// <returns>
        /// <see cref="DispatcherOperation"/>>
        /// </returns>
        DispatcherOperation InvokeAsync(Action callback, DispatcherPriority priority);
    }
}
