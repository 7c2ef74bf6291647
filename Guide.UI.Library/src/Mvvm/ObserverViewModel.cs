/*
 * Gives view models one SubscriptionList that every AddSubscription overload feeds and that
 * Dispose disposes in one call. Handles group subscriptions so that the group can be refreshed or
 * removed together.
 */
using System;
using Jaldanex.Guide.Reactive;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A view model that observes other view models.
    /// </summary>
    public abstract class ObserverViewModel : ViewModel, IDisposable
    {
        private readonly SubscriptionList _subscriptions;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected ObserverViewModel()
        {
            _subscriptions = new SubscriptionList();
        }

        /// <summary>
        /// Overrides must call the base so that the collected subscriptions are disposed.
        /// </summary>
        public virtual void Dispose()
        {
            _subscriptions.Dispose();
        }

        /// <summary>
        /// Adds the subscription to the list. The subscription will be disposed when the dialog is closed.
        /// </summary>
        /// <param name="subscription">The subscription.</param>
        protected void AddSubscription(IDisposable subscription)
        {
            _subscriptions.Add(subscription);
        }

        /// <summary>
        /// Adds the subscription with an associated object to the list. The subscription will be disposed when the dialog is closed.
        /// </summary>
        /// <param name="handle">The object associated with the subscription.</param>
        /// <param name="subscription">The subscription.</param>
        protected void AddSubscription(object handle, IDisposable subscription)
        {
            // The handle is the key that RefreshAllSubscriptions and RemoveAllSubscriptions use to
            // reach this subscription later.
            _subscriptions.Add(handle, subscription);
        }

        /// <summary>
        /// Passes a factory instead of a live subscription, filed under the handle, for
        /// SubscriptionList to use.
        /// </summary>
        protected void AddSubscription(object handle, Func<IDisposable> subscription)
        {
            _subscriptions.Add(handle, subscription);
        }

        /// <summary>
        /// Acts only on the entries filed under this handle.
        /// </summary>
        protected void RefreshAllSubscriptions(object handle)
        {
            _subscriptions.RefreshAll(handle);
        }

        /// <summary>
        /// Other handles' subscriptions are left in place.
        /// </summary>
        protected void RemoveAllSubscriptions(object handle)
        {
            _subscriptions.RemoveAll(handle);
        }

        /// <summary>
        /// Clears every subscription but keeps the list usable, unlike Dispose.
        /// </summary>
        protected void RemoveAllSubscriptions()
        {
            _subscriptions.RemoveAll();
        }
    }
}
