using System.Collections.Generic;
using System.Threading;

namespace Jaldanex.Guide.Module
{
    /// <summary>
    /// Runs the application's life: every listener gets StartingUp, then StartUpComplete; after a
    /// shutdown request every listener gets ShuttingDown, then ShutDownComplete, and <see cref="Run"/> returns.
    /// </summary>
    public class ApplicationLifecycleManager : IApplicationLifecycleManager
    {
        private readonly List<IApplicationLifecycleListener> _listeners = new List<IApplicationLifecycleListener>();
        private readonly ManualResetEvent _shutdownRequested = new ManualResetEvent(false);

        public ApplicationLifecycleManager(string[] args)
        {
            Args = args;
        }

        /// <summary>The command-line arguments handed to StartingUp.</summary>
        internal string[] Args { private get; set; }

        public void AddLifecycleListener(IApplicationLifecycleListener listener)
        {
            lock (_listeners)
            {
                _listeners.Add(listener);
            }
        }

        /// <summary>
        /// Starts the listeners up, waits for a shutdown request and shuts them down on the calling thread.
        /// </summary>
        /// <param name="shutDownWhenStartedUp">True to shut down right after start-up (a console run),
        /// false to wait for <see cref="RequestShutdown"/> (a window or a host ends the run).</param>
        public void Run(bool shutDownWhenStartedUp)
        {
            ForEachListener(listener => listener.StartingUp(Args));
            ForEachListener(listener => listener.StartUpComplete());
            if (shutDownWhenStartedUp)
            {
                RequestShutdown();
            }
            _shutdownRequested.WaitOne();
            ForEachListener(listener => listener.ShuttingDown());
            ForEachListener(listener => listener.ShutDownComplete());
        }

        public void RequestShutdown()
        {
            _shutdownRequested.Set();
        }

        private void ForEachListener(System.Action<IApplicationLifecycleListener> call)
        {
            IApplicationLifecycleListener[] listeners;
            lock (_listeners)
            {
                listeners = _listeners.ToArray();
            }
            foreach (var listener in listeners)
            {
                call(listener);
            }
        }
    }
}
