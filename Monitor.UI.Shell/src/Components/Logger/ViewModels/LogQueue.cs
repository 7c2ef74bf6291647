/*
 * Buffers log entries from any thread and moves them in batches into a bounded ring collection
 * that a WPF view binds through Logs. Enqueue adds an entry to a cache under _cacheLock and starts
 * the timer. The ForwardCache handler swaps that cache for an empty one and passes the old one to
 * AddRange under _entriesLock. _entriesLock is also registered with the collection synchronizer,
 * so WPF access to _logEntries uses the same lock. LimitReached fires after any batch that leaves
 * the ring collection full.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    internal class LogQueue<T> : ILogQueue<T>
    {
        public event EventHandler? LimitReached;
        public const int LOG_CACHE_SIZE = 2048;
        /// <summary>
        /// 2048 / 16 = 128. A batch of 129 or more entries goes through a single AddRange call, and
        /// smaller batches are added one item at a time.
        /// </summary>
        public const int LOG_BATCH_LIMIT = LOG_CACHE_SIZE / 16;

        private readonly ICollectionSynchronizer _collectionSynchronizer;
        private readonly ITimerScheduler _updateScheduler;
        private readonly IUiDispatcher _uiDispatcher;
        private readonly ISettingsService _settingsService;

        private readonly IRingCollection<T> _logEntries;
        /// <summary>
        /// This field is not readonly because ForwardCache replaces it with a new queue rather than
        /// draining it.
        /// </summary>
        private Queue<T> _cache;

        private readonly object _cacheLock;
        private readonly object _entriesLock;

        public ICollectionView Logs { get; private set; }

        public LogQueue(
            ICollectionSynchronizer collectionSynchronizer,
            ITimerScheduler updateScheduler,
            IRingCollectionFactory ringCollectionFactory,
            IUiDispatcher uiDispatcher,
            ISettingsService settingsService)
        {
            _cacheLock = new object();
            _entriesLock = new object();

            _collectionSynchronizer = collectionSynchronizer;
            _updateScheduler = updateScheduler;
            _uiDispatcher = uiDispatcher;
            _settingsService = settingsService;

            _cache = new Queue<T>(LOG_CACHE_SIZE);
            _logEntries = ringCollectionFactory.Create<T>(_settingsService.LogLimit(), _settingsService.LogChunkRemoveSize());

            // Registers ForwardCache as the timer handler with the value 250, before any Enqueue
            // can call Start.
            _updateScheduler.SetHandler(250, ForwardCache);
            // Synchronization setup and view creation run through the UI dispatcher, which is
            // where CollectionViewSource must create the view that Logs holds.
            _uiDispatcher.Invoke(() =>
            {
                _collectionSynchronizer.SetUiSynchronizationFor(_logEntries, _entriesLock);
                Logs = CollectionViewSource.GetDefaultView(_logEntries);
            });
        }

        public void Enqueue(T logEntry)
        {
            lock (_cacheLock)
            {
                _cache.Enqueue(logEntry);
                // Starting the timer on every enqueue ensures a flush is pending while entries
                // arrive.
                _updateScheduler.Start();
            }
        }

        public void Clear()
        {
            lock (_cacheLock)
            {
                // Stopping the timer first drops a pending flush, so it cannot forward the cache
                // entries cleared here.
                _updateScheduler.Stop();
                _cache.Clear();
            }

            lock (_entriesLock)
            {
                _logEntries.Clear();
            }
        }

        private void ForwardCache()
        {
            Queue<T> cache;

            lock (_cacheLock)
            {
                // The cache swap keeps this lock short: AddRange runs outside _cacheLock, so
                // producers can keep enqueuing into the new queue during a flush.
                _updateScheduler.Stop();

                cache = _cache;
                _cache = new Queue<T>(LOG_CACHE_SIZE);
            }

            AddRange(cache);
        }

        private void AddRange(Queue<T> entries)
        {
            lock (_entriesLock)
            {
                if (entries.Count > LOG_BATCH_LIMIT)
                {
                    _logEntries.AddRange(entries);
                }
                else
                {
                    foreach (T entry in entries)
                    {
                        _logEntries.Add(entry);
                    }
                }

                // The event is raised while _entriesLock is still held, so handlers run inside the
                // lock.
                if (!_logEntries.IsFull) return;
                LimitReached?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
