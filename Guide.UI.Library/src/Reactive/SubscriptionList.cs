/*
 * Holds subscriptions, each optionally filed under a handle. A subscription added as a factory is
 * created at once and can be refreshed: disposed and created anew. Removing disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Reactive
{
    public sealed class SubscriptionList : IDisposable
    {
        private sealed class Entry
        {
            public object Handle;
            public Func<IDisposable> Factory;
            public IDisposable Subscription;
        }

        private readonly List<Entry> _entries = new List<Entry>();

        public void Add(IDisposable subscription)
        {
            Add(null, subscription);
        }

        public void Add(object handle, IDisposable subscription)
        {
            _entries.Add(new Entry { Handle = handle, Subscription = subscription });
        }

        public void Add(object handle, Func<IDisposable> subscriptionFactory)
        {
            _entries.Add(new Entry { Handle = handle, Factory = subscriptionFactory, Subscription = subscriptionFactory() });
        }

        /// <summary>
        /// Re-creates the handle's subscriptions that were added as factories.
        /// </summary>
        public void RefreshAll(object handle)
        {
            foreach (var entry in Filed(handle).Where(e => e.Factory != null))
            {
                entry.Subscription?.Dispose();
                entry.Subscription = entry.Factory();
            }
        }

        public void RemoveAll(object handle)
        {
            Remove(Filed(handle));
        }

        public void RemoveAll()
        {
            Remove(_entries.ToList());
        }

        public void Dispose()
        {
            RemoveAll();
        }

        private List<Entry> Filed(object handle) => _entries.Where(e => Equals(e.Handle, handle)).ToList();

        private void Remove(List<Entry> entries)
        {
            foreach (var entry in entries)
            {
                _entries.Remove(entry);
                entry.Subscription?.Dispose();
            }
        }
    }
}
