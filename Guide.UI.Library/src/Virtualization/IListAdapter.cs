/*
 * Read-only indexed list with a count, which raises collection-change notifications and is
 * disposable.
 */
using System;
using System.Collections.Specialized;

namespace Jaldanex.Guide.Ui.Virtualization
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly.
    /// </summary>
    interface IListAdapter : IDisposable, INotifyCollectionChanged
    {
        object this[int index]
        {
            get;
        }

        int Count
        {
            get;
        }
    }
}
