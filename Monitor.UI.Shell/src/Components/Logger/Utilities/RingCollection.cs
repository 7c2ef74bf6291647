/*
 * Observable collection with a size cap. Whenever an add takes it past the limit, the oldest
 * entries are dropped from the front in one batch and a single Reset notification is raised.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    /// <summary>
    /// Collection that holds at most sizeLimit entries: once it grows past the limit, the oldest
    /// chunkRemoveSize entries (or more, down to the limit) are removed.
    /// </summary>
    internal class RingCollection<T> : ObservableCollection<T>, IRingCollection<T>
    {
        private readonly int _sizeLimit;
        private readonly int _chunkRemoveSize;

        public RingCollection(uint sizeLimit, uint chunkRemoveSize)
        {
            _sizeLimit = (int)sizeLimit;
            _chunkRemoveSize = (int)chunkRemoveSize;
        }

        /// <summary>
        /// True once Count reaches the limit, before any trimming happens.
        /// </summary>
        public bool IsFull => Count >= _sizeLimit;

        public new void Add(T item)
        {
            base.Add(item);
            if (Count > _sizeLimit)
            {
                RemoveOldest();
                RaiseReset();
            }
        }

        /// <summary>
        /// Adds through Items, so no per-item notification fires; Reset is raised even when nothing
        /// was trimmed.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Items.Add(item);
            }
            RemoveOldest();
            RaiseReset();
        }

        private void RemoveOldest()
        {
            if (Count <= _sizeLimit)
            {
                return;
            }
            // With limit 100 and chunk 10, Count 101 removes max(10, 1) = 10 and leaves 91. Count
            // 150 removes max(10, 50) = 50 and leaves 100.
            int removeCount = System.Math.Min(Count, System.Math.Max(_chunkRemoveSize, Count - _sizeLimit));
            for (int i = 0; i < removeCount; i++)
            {
                Items.RemoveAt(0);
            }
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
