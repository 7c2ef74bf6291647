/*
 * Runs one shared WPF Application on a dedicated background STA thread and lets other threads
 * start, reset and stop it. All state is static and guarded by StateLock. StartWpfStatic spawns
 * the thread and blocks until the Startup handler has merged the imported resource dictionaries,
 * set the tooltip default and pulsed the lock. Reset and Stop first wait out a start in progress,
 * then marshal their work onto the UI thread with Dispatcher.Invoke. Unhandled UI exceptions go to
 * the imported exception handler and never end the dispatcher loop. The instance members only
 * forward to these statics or to WpfScreen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Jaldanex.Guide.ExceptionHandler;
using JetBrains.Annotations;
using log4net;

namespace Jaldanex.Guide.Ui.Tools
{
    [Export(typeof(IUiFramework))]
    public class WpfUiFramework : IUiFramework
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WpfUiFramework));
        /// <summary>
        /// Guards _state and serves as the monitor that waiting starters sleep on and that
        /// OnWpfStarted pulses.
        /// </summary>
        private static readonly object StateLock = new object();

        private enum State
        {
            Stopped,
            Starting,
            Started
        }

        /// <summary>
        /// Moves Stopped → Starting (thread spawned) → Started (Startup handler finished), and back
        /// to Stopped in StopWpfStatic.
        /// </summary>
        private static State _state = State.Stopped;

        private static Thread _wpfThread;
        private static Application _app;

        /// <summary>
        /// Static but set by every constructed instance and read on the UI thread at startup, so an
        /// instance must exist before StartWpfStatic runs.
        /// </summary>
        [NotNull]
        private static IEnumerable<IResourceProvider> _resourceProviders;

        [NotNull]
        private static IExceptionHandler _problemProvider;

        [ImportingConstructor]
        public WpfUiFramework([ImportMany] IEnumerable<IResourceProvider> resourcesProviders, IExceptionHandler exceptionHandler)
        {
            _resourceProviders = resourcesProviders;
            _problemProvider = exceptionHandler;
        }

        public static void StartWpfStatic()
        {
            lock (StateLock)
            {
                if (_state == State.Started)
                {
                    return;
                }

                // Only the caller that finds Stopped creates the thread; a concurrent caller that
                // finds Starting goes straight to waiting.
                if (_state == State.Stopped)
                {
                    // Only one Application can ever be created per AppDomain, so a restart reuses
                    // the running one and merges the resource dictionaries again.
                    if (_app != null)
                    {
                        _app.Dispatcher.Invoke(new Action(LoadResourceDictionaries));
                        _state = State.Started;
                        return;
                    }

                    _state = State.Starting;
                    _wpfThread = new Thread(StartWpfInternal) { Name = "Workbench WPF" };
                    // WPF requires an STA thread, and a background thread does not keep the
                    // process alive.
                    _wpfThread.SetApartmentState(ApartmentState.STA);
                    _wpfThread.IsBackground = true;
                    _wpfThread.Start();
                }

                while (_state != State.Started)
                {
                    // Wait releases StateLock, which lets StartWpfInternal and OnWpfStarted take
                    // it on the new thread.
                    Monitor.Wait(StateLock);
                }
            }
        }

        private static void StartWpfInternal()
        {
            lock (StateLock)
            {
                // OnExplicitShutdown keeps the dispatcher running when the last window closes, so
                // ResetWpfStatic can close every window without ending the thread.
                _app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
                _app.DispatcherUnhandledException += OnDispatcherUnhandledException;
                _app.Startup += OnWpfStarted;
            }

            // Run blocks until Shutdown, so it is called outside the lock to keep StateLock free
            // for other threads.
            _app.Run();
        }

        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            try
            {
                _problemProvider.Report(eventArgs.Exception);
            }
            catch (ImportCardinalityMismatchException)
            {
                LogManager.GetLogger(typeof(WpfUiFramework)).Error(eventArgs.Exception.Message, eventArgs.Exception);
            }
            
            // Marking every exception handled keeps the dispatcher loop and the Application alive.
            eventArgs.Handled = true;
        }

        private static void OnWpfStarted(object sender, StartupEventArgs e)
        {
            // Runs on the UI thread before the state flips, so waiting starters resume only after
            // styles and the tooltip default are in place.
            LoadResourceDictionaries();
            SetDefaultTooltipDuration();

            lock (StateLock)
            {
                _state = State.Started;
                Monitor.PulseAll(StateLock);
            }
        }

        private static void SetDefaultTooltipDuration()
        {
            // Milliseconds, so every UIElement that does not set its own ShowDuration shows
            // tooltips for 10 seconds.
            const int tooltipDuration = 10000;
            ToolTipService.ShowDurationProperty.OverrideMetadata(
                typeof(UIElement), new FrameworkPropertyMetadata(tooltipDuration));
        }

        private static void LoadResourceDictionaries()
        {
            // Providers are merged in import order, and for a key defined in several dictionaries
            // WPF uses the last one merged.
            foreach (var provider in _resourceProviders)
            {
                LoadResourceDictionaries(provider);
            }
        }

        private static void LoadResourceDictionaries([NotNull] IResourceProvider provider)
        {
            var uris = provider.GetResourceUris();
            // A provider returning null contributes nothing.
            if (uris == null)
            {
                return;
            }

            foreach (var uri in uris)
            {
                // Each URI is tried on its own, so a failing dictionary is logged and the
                // remaining ones still load.
                try
                {
                    var dictionary = new SharedResourceDictionary { Source = uri };
                    _app.Resources.MergedDictionaries.Add(dictionary);
                }
                catch (Exception)
                {
                    Logger.ErrorFormat("Could not load resource dictionary from '{0}'", uri);
                }
            }
        }

        public static void ResetWpfStatic()
        {
            lock (StateLock)
            {
                if (_state == State.Stopped)
                {
                    return;
                }

                // A start in progress is waited out so the Application and its dispatcher exist
                // before use.
                while (_state != State.Started)
                {
                    Monitor.Wait(StateLock);
                }

                if (_state == State.Started)
                {
                    // Invoke runs synchronously on the UI thread, which owns the windows and
                    // resources, while StateLock is still held, so no start or stop interleaves.
                    _app.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            foreach (Window window in _app.Windows)
                            {
                                window.Close();
                            }

                            _app.Resources.MergedDictionaries.Clear();
                            _app.Resources.Clear();
                        }));
                }
            }
        }

        public static void StopWpfStatic()
        {
            lock (StateLock)
            {
                if (_state == State.Stopped)
                {
                    return;
                }

                while (_state != State.Started)
                {
                    Monitor.Wait(StateLock);
                }

                if (_state != State.Started)
                {
                    return;
                }

                // The Application cannot be run again once shut down, so its windows and resources
                // are cleared instead and its dispatcher stays alive for a later start; the state
                // is reset only after that call completes.
                ResetWpfStatic();

                _state = State.Stopped;
            }
        }

        public void Start()
        {
            StartWpfStatic();
        }

        public void Stop()
        {
            StopWpfStatic();
        }

        public IDispatcherTimer CreateDispatcherTimer()
        {
            return new DispatcherTimerImpl();
        }

        public IScreen PrimaryScreen
        {
            get { return WpfScreen.Primary; }
        }

        public IScreen GetScreenFrom(Window window)
        {
            return WpfScreen.GetScreenFrom(window);
        }

        public IScreen GetScreenFrom(Point point)
        {
            return WpfScreen.GetScreenFrom(point);
        }
    }
}
