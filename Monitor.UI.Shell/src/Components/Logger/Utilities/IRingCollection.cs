/*
 * Contract for a size-limited list that raises change notifications, adds single items or ranges
 * and reports when it is full.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    internal interface IRingCollection<in T> : IList, INotifyCollectionChanged
    {
        void Add(T item);
        void AddRange(IEnumerable<T> items);
        bool IsFull { get; }
    }
}
