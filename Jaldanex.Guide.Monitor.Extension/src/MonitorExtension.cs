/*
 * Runs the monitor inside a host process and exposes its services. StartMonitor starts the
 * launcher on a worker task and registers this object as a lifecycle listener, so StartUpComplete
 * releases the startup wait. Every other member resolves its service through the shared
 * ExtensionContainer, so each one throws until the launcher has built that container. LoadModel
 * refuses an already loaded model, and Connect refuses an existing connection.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Module;
using Jaldanex.Guide.Monitor.Model;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Extension
{
    internal class MonitorExtension : IMonitorExtension, IApplicationLifecycleListener
    {
        private readonly ExtensionContainer _container;
        private readonly MonitorExtensionLauncher _launcher;
        private readonly EventWaitHandle _startupEvent;

        internal MonitorExtension(ExtensionContainer container, MonitorExtensionLauncher launcher)
        {
            // Manual reset keeps the event set after startup, so the final zero-timeout check
            // still sees it.
            _startupEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

            _container = container;
            _launcher = launcher;
        }

        public bool StartMonitor(string libPath = null, int timeout = -1)
        {
            var runTask = Task.Run(() => _launcher.Run(new string[]{}, libPath, this, _container));

            // Waits up to timeout milliseconds (-1 waits indefinitely) for startup or for the
            // launcher task to end, whichever comes first. Index 1 means the task ended before
            // startup was signalled.
            var signalled = WaitHandle.WaitAny(new WaitHandle[] { _startupEvent, ((IAsyncResult)runTask).AsyncWaitHandle }, timeout);
            if (signalled == 1 && runTask.IsFaulted)
            {
                // Rethrows the launcher's own exception rather than an AggregateException.
                runTask.GetAwaiter().GetResult();
            }

            // Returns false after a timeout, or when the launcher ended without completing
            // startup.
            return _startupEvent.WaitOne(0);
        }

        public void ShutdownMonitor()
        {
            _launcher.Shutdown();
        }

        public void LoadModel(string configFile)
        {
            var modelService = _container.GetService<IModelService>();

            if (modelService.ModelIsLoaded)
            {
                throw new Exception("Model already loaded");
            }

            modelService.LoadModel(configFile);
        }

        public async Task Connect(string ip, int port, string modelId)
        {
            var connectionService = _container.GetService<IConnectionService>();

            if (connectionService.IsConnected)
            {
                throw new Exception("Monitor is already connected");
            }

            if (!await connectionService.ConnectAsync(ip, port, modelId))
            {
                throw new Exception($"Unable to connect to {ip}:{port} and model id {modelId}. For further information please check also the log file.");
            }
        }

        public IMonitorContext GetMonitorContext(TextWriter outputWriter)
        {
            var contextFactory = _container.GetService<IMonitorContextFactory>();

            return contextFactory.CreateMonitorContext(new ExtensionLogger(outputWriter));
        }

        public Model.Model GetModel()
        {
            var modelService = _container.GetService<IModelService>();

            return modelService.Model;
        }

        public T GetService<T>()
        {
            return _container.GetService<T>();
        }

        public void StartingUp(string[] args)
        {
        }

        public void StartUpComplete()
        {
            _startupEvent.Set();
        }

        public void ShuttingDown()
        {
        }

        public void ShutDownComplete()
        {
        }
    }
}
