// Stand-in for the Studio editor (host program, not in this repository): the parts of one kind (events,
// datapool items) in a namespace and all namespaces below it, kept up to date while the model changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public class NamespacePartList<T> : IList<T>, IList, INotifyCollectionChanged, IDisposable where T : class, IModelPart
    {
        private readonly INamespace _namespace;
        private readonly List<INotifyCollectionChanged> _watched = new List<INotifyCollectionChanged>();
        private List<T> _parts = new List<T>();

        public NamespacePartList(INamespace @namespace)
        {
            _namespace = @namespace;
            Refresh();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count => _parts.Count;

        public bool IsReadOnly => true;

        bool IList.IsFixedSize => false;

        object ICollection.SyncRoot => this;

        bool ICollection.IsSynchronized => false;

        public T this[int index]
        {
            get => _parts[index];
            set => throw new NotSupportedException();
        }

        object IList.this[int index]
        {
            get => _parts[index];
            set => throw new NotSupportedException();
        }

        public void Dispose()
        {
            Unwatch();
        }

        public IEnumerator<T> GetEnumerator() => _parts.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public int IndexOf(T item) => _parts.IndexOf(item);

        public bool Contains(T item) => _parts.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => _parts.CopyTo(array, arrayIndex);

        bool IList.Contains(object value) => value is T item && Contains(item);

        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;

        void ICollection.CopyTo(Array array, int index) => ((ICollection)_parts).CopyTo(array, index);

        public void Add(T item) => throw new NotSupportedException();

        public void Insert(int index, T item) => throw new NotSupportedException();

        public bool Remove(T item) => throw new NotSupportedException();

        public void RemoveAt(int index) => throw new NotSupportedException();

        public void Clear() => throw new NotSupportedException();

        int IList.Add(object value) => throw new NotSupportedException();

        void IList.Insert(int index, object value) => throw new NotSupportedException();

        void IList.Remove(object value) => throw new NotSupportedException();

        private void Refresh()
        {
            Unwatch();
            _parts = new List<T>();
            Collect(_namespace);
        }

        private void Collect(INamespace @namespace)
        {
            Watch(@namespace.Namespaces);
            Watch(typeof(T) == typeof(IEvent) ? @namespace.Events.Items : (object)@namespace.DpItems.Items);
            _parts.AddRange((typeof(T) == typeof(IEvent) ? (IEnumerable)@namespace.Events.Items : @namespace.DpItems.Items).OfType<T>());
            foreach (INamespace child in @namespace.Namespaces)
            {
                Collect(child);
            }
        }

        private void Watch(object list)
        {
            if (list is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += OnModelListChanged;
                _watched.Add(observable);
            }
        }

        private void Unwatch()
        {
            _watched.ForEach(list => list.CollectionChanged -= OnModelListChanged);
            _watched.Clear();
        }

        private void OnModelListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
