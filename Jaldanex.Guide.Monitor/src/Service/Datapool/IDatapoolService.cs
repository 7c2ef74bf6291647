using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    /// <summary>
    /// Service with all datapool communications with GTF. Most communication functions are called by <see cref="DatapoolItemObservable"/>s. 
    /// Do not call these methods from somewhere else!
    /// Use the <see cref="DatapoolItemObservable"/>s with the corresponding methods.
    /// </summary>
    public interface IDatapoolService
    {
        /// <summary>
        /// Gets the observable for a given datapool item
        /// </summary>
        /// <param name="item">Unique ID of the item</param>
        /// <returns>Observable on a datapool item.</returns>
        /// <exception cref="NotSupportedException">Thrown if item cannot be supported by the monitor.</exception>
        IDatapoolItemObservable GetObservable(DatapoolItem item);

        /// <summary>
        /// Observes the given observable.
        /// </summary>
        /// <param name="observable">The <see cref="IDatapoolItemObservable"/> to observ</param>
        Task ObserveItemAsync(IDatapoolItemObservable observable);

        /// <summary>
        /// Stops observing a given observable.
        /// </summary>
        Task StopObservingAsync(IDatapoolItemObservable observable);

        /// <summary>
        /// Reads scalar value of a <see cref="IDatapoolItemObservable"/>.
        /// </summary>
        /// <param name="observable">The <see cref="IDatapoolItemObservable"/> read.</param>
        Task ReadScalarValue(IDatapoolItemObservable observable);

        /// <summary>
        /// Request value.
        /// </summary>
        /// <param name="item"><see cref="DatapoolItem"/> to request</param>
        /// <returns>Value of the <see cref="DatapoolItem"/></returns>
        Task<ModelValue> ReadScalarValue(DatapoolItem item);

        /// <summary>
        /// Write a datapool scalar value.
        /// </summary>
        /// <param name="datapoolItemId">Datapool id to write</param>
        /// <param name="value">Value written to the datapoolItemId</param>
        /// <returns>True if the datapool item was written</returns>
        Task<bool> WriteScalarValueAsync(DatapoolItem datapoolItemId, ModelValue value);

        /// <summary>
        /// Reads the length of a <see cref="IDatapoolItemObservable"/> list. 
        /// </summary>
        /// <param name="observable">The <see cref="IDatapoolItemObservable"/> read. The item needs to be a datapool list.</param>
        /// <returns>the length of the datapool list.</returns>
        Task<uint> ReadListLength(IDatapoolItemObservable observable);

        /// <summary>
        /// Reads a single item value of a <see cref="IDatapoolItemObservable"/> list. 
        /// This method will not trigger any network communication towards the target device in order to read the item.
        /// </summary>
        /// <param name="observable">The <see cref="IDatapoolItemObservable"/> read. The item needs to be a datapool list.</param>
        /// <param name="index">the index in list whose value should be returned.</param>
        Task<ModelValue> ReadListItemValue(IDatapoolItemObservable observable, uint index);

        /// <summary>
        /// Writes a single item of a datapool list.
        /// </summary>
        /// <param name="item">Datapool id of list to write.</param>
        /// <param name="index">the list index that will be written.</param>
        /// <param name="value">value written to list item.</param>
        /// <returns>True if the datapool list item was written</returns>
        Task<bool> WriteListValueItemAsync(DatapoolItem item, uint index, ModelValue value);

        /// <summary>
        /// Writes a single item of a datapool list. It gets inserted for a specific index.
        /// </summary>
        /// <param name="item">Datapool id of list to write.</param>
        /// <param name="index">The list index which will receive the inserted item.</param>
        /// <param name="value">value written to list item.</param>
        /// <returns>True if the datapool list item was inserted at the given index.</returns>
        Task<bool> WriteInsertListItemAsync(DatapoolItem item, uint index, ModelValue value);

        /// <summary>
        /// Writes a single item of a datapool list. It gets removed for a specific index.
        /// </summary>
        /// <param name="item">Datapool id of list to write.</param>
        /// <param name="index">the list index that will be removed.</param>
        /// <returns>True if the datapool list item was removed at the given index.</returns>
        Task<bool> WriteRemoveListItemAsync(DatapoolItem item, uint index);
    }
}
