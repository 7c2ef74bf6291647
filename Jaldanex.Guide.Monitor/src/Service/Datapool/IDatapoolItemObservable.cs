using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public interface IDatapoolItemObservable
    {
        /// <summary>
        /// Unique Id of the observable.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Value of the obervable (only valid for scalars)
        /// </summary>
        ModelValue Value { get; }

        /// <summary>
        /// Model data of the datapool item.
        /// </summary>
        DatapoolItem Item { get; }
        Model.Namespace Namespace { get; }
        DatapoolItem ReferencedItem { get; }

        /// <summary>
        /// Starts observation of this item. Further changes of the item value are reported via the <see cref="IDatapoolItemObserver"/>.
        /// Only observe the item if it is really necessary.
        /// </summary>
        /// <param name="subscriber">Observer.</param>
        Task Subscribe(IDatapoolItemObserver subscriber);

        /// <summary>
        /// Stops observation of this item.
        /// </summary>
        /// <param name="subscriber">Observer.</param>
        Task Unsubscribe(IDatapoolItemObserver subscriber);

        /// <summary>
        /// Request a new value for this item. This method must only be called for non-observed items to avoid network traffic. For observed items the latest value is already known and available.
        /// The get the latest value for the item, either observe the item or call this method reloads the value for just one single time. 
        /// For unobserved items this operation reloads the item's value via the network.
        /// </summary>
        Task RequestValue();

        /// <summary>
        /// Update the value in the GTF api. It is only valid for Scalars
        /// </summary>
        Task UpdateValueAsync(ModelValue value);

        /// <summary>
        /// Writes a DatapoolItemValue to the GTF. It updates the GTF only.
        /// </summary>
        Task WriteValue(ModelValue value);
    }
}
