using System;

namespace Jaldanex.Guide.Reactive
{
    /// <summary>
    /// Abstracts an underlying subscription to enable refresh operation on subscriptions.
    /// Obtained via a <see cref="SubscriptionFactory"/>
    /// </summary>
    internal interface ISubscription : IDisposable
    {
        /// <summary>
        /// Refreshes the subscription if a factory method has been used to create it
        /// </summary>
        void Refresh();
    }
}
