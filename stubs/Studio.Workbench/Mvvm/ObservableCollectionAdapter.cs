// Stand-in for the Studio editor (host program, not in this repository): a list of view models made from a
// list of model items; it follows the source's changes when the source tells of them (through the
// dispatcher, when it is given one). The plug-ins find it in Jaldanex.Guide.Studio.Model.Elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public class ObservableCollectionAdapter<TTarget, TSource> : ObservableCollection<TTarget>, IDisposable
    {
        private readonly IEnumerable<TSource> _source;
        private readonly Func<TSource, TTarget> _create;
        private readonly Action<TTarget> _dispose;
        private readonly IDispatcher _dispatcher;

        public ObservableCollectionAdapter(IEnumerable<TSource> source, Func<TSource, TTarget> create, Action<TTarget> dispose)
        {
            _source = source;
            _create = create;
            _dispose = dispose;
            Reset();
            if (_source is INotifyCollectionChanged notifying)
            {
                notifying.CollectionChanged += OnSourceChanged;
            }
        }

        public ObservableCollectionAdapter(IEnumerable<TSource> source, IDispatcher dispatcher, Func<TSource, TTarget> create, Action<TTarget> dispose)
            : this(source, create, dispose)
        {
            _dispatcher = dispatcher;
        }

        public void Dispose()
        {
            if (_source is INotifyCollectionChanged notifying)
            {
                notifying.CollectionChanged -= OnSourceChanged;
            }

            Clear();
        }

        protected override void ClearItems()
        {
            foreach (TTarget item in this)
            {
                _dispose(item);
            }

            base.ClearItems();
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_dispatcher != null)
            {
                _dispatcher.Invoke(() => Apply(e));
            }
            else
            {
                Apply(e);
            }
        }

        private void Apply(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewItems != null:
                    Insert(e.NewItems, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldItems != null:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        _dispose(this[e.OldStartingIndex]);
                        RemoveAt(e.OldStartingIndex);
                    }

                    break;
                case NotifyCollectionChangedAction.Move:
                    Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    Reset();
                    break;
            }
        }

        private void Insert(IList items, int index)
        {
            foreach (TSource item in items)
            {
                InsertItem(index < 0 ? Count : index++, _create(item));
            }
        }

        private void Reset()
        {
            Clear();
            foreach (TSource item in _source.ToList())
            {
                Add(_create(item));
            }
        }
    }
}
