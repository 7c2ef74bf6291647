/*
 * Contract for a log queue that takes entries, exposes them as a collection view, clears them and
 * raises LimitReached.
 */
using System;
using System.ComponentModel;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    internal interface ILogQueue<in T>
    {
        event EventHandler LimitReached;
        ICollectionView Logs { get; }

        void Enqueue(T logEntry);
        void Clear();
    }
}
