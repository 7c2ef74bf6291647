/*
 * Wraps one datapool item as a bindable object that observers can subscribe to, holding its
 * current value, namespace and an optional referenced item. Subscribe and Unsubscribe keep a set
 * of observers. The first subscriber switches observation on at the datapool service, and removing
 * the last one switches it off. Subclasses decide how a new value is taken in and how one is
 * requested, and call NotifySubscribers to push values out. Writes go straight to the service as
 * scalar writes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;
using Jaldanex.Guide.Utilities;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public abstract class DatapoolItemObservable : BindableBase, IInternalDatapoolItemObservable, IDatapoolItemObservable
    {
        /// <summary>
        /// Used as a set: each observer is stored as both key and value, so a successful removal
        /// yields a non-null value.
        /// </summary>
        private readonly ConcurrentDictionary<IDatapoolItemObserver, object> _subscribers;

        #region IInternalDatapoolItemObservable

        public abstract Task UpdateValueAsync(ModelValue value);
        public abstract Task RequestValue();

        #endregion

        protected IDatapoolService DatapoolService { get; private set; }

        public ModelValue Value { get; protected set; }
        public DatapoolItem Item { get; protected set; }
        public Model.Namespace Namespace { get; protected set; }
        public virtual DatapoolItem ReferencedItem { get; protected set; }

        public string Id
        {
            get { return Item.InternalItemId; }
        }

        protected DatapoolItemObservable(IDatapoolService datapoolService, DatapoolItem item, ModelValue value, Model.Namespace @namespace)
        {
            Precondition.IsNotNull(datapoolService, "datapoolService");

            Item = item;
            DatapoolService = datapoolService;
            Namespace = @namespace;
            Value = value;
            _subscribers = new ConcurrentDictionary<IDatapoolItemObserver, object>();
        }

        public async Task Subscribe(IDatapoolItemObserver subscriber)
        {
            bool start;
            // The lock keeps the add and the count check together against Unsubscribe, so a
            // concurrent removal cannot slip between them. The await stays outside because C# does
            // not allow awaiting inside a lock.
            lock (_subscribers)
            {
                _subscribers.TryAdd(subscriber, subscriber);
                start = _subscribers.Count == 1;
            }
            if (start)
            {
                await StartObservingAsync();
            }
        }

        public async Task Unsubscribe(IDatapoolItemObserver subscriber)
        {
            object removedValue;
            bool stop;
            lock (_subscribers)
            {
                _subscribers.TryRemove(subscriber, out removedValue);
                // Removing an observer that was never added leaves removedValue null, so that call
                // cannot stop observation for the others.
                stop = removedValue != null && _subscribers.Count == 0;
            }
            if (stop)
            {
                await StopObservingAsync();
            }
        }

        protected void NotifySubscribers(ModelValue value)
        {
            // The Keys of a ConcurrentDictionary is a copy, so observers added or removed during
            // the callbacks do not disturb this loop.
            ICollection<IDatapoolItemObserver> subscribers = _subscribers.Keys;
            foreach (IDatapoolItemObserver subscriber in subscribers)
            {
                subscriber.OnValueChanged(this, value);
            }
        }

        public virtual Task StartObservingAsync()
        {
            return DatapoolService.ObserveItemAsync(this);
        }

        public virtual Task StopObservingAsync()
        {
            return DatapoolService.StopObservingAsync(this);
        }

        public void UpdateReferencedItem(Model.Datapools.DatapoolItem referenceItem)
        {
            ReferencedItem = referenceItem;
        }


        public virtual Task WriteValue(ModelValue value)
        {
            return DatapoolService.WriteScalarValueAsync(Item, value);
        }
    }
}
