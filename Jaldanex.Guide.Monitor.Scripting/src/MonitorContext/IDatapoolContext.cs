using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface that contains the methods that involve physical datapools of the datapool manager.
    /// </summary>
    public interface IDatapoolContext
    {
        /// <summary>
        /// Read the value of a physical datapool with the given name.
        /// </summary>
        /// <param name="name">name of datapool to read</param>
        Task<ModelValue> ReadDatapool(QualifiedIdentifier name);

        /// <summary>
        /// Waits for a physical datapool value change with the given name.
        /// </summary>
        /// <param name="name">name of datapool to wait for</param>
        Task<ModelValue> WaitForDatapool(QualifiedIdentifier name);

        /// <summary>
        /// Write a value to a datapool with the given name.
        /// </summary>
        /// <param name="name">name of the datapool</param>
        /// <param name="value">value to write</param>
        Task WriteDatapool(QualifiedIdentifier name, ModelValue value);

        /// <summary>
        /// Read the physical datapool list length of a list given by its name.
        /// </summary>
        /// <param name="name">name of datapoollist</param>
        Task<uint> ReadDatapoolListLength(QualifiedIdentifier name);

        /// <summary>
        /// Read the value of a physical datapool list by its name and an index of an item.
        /// </summary>
        /// <param name="name">name of datapoollist</param>
        /// <param name="index">index of datapoollist item</param>
        Task<ModelValue> ReadDatapoolListItemValue(QualifiedIdentifier name, uint index);

        /// <summary>
        /// Write a value to a physical datapool list item by list name and index.
        /// </summary>
        /// <param name="name">name of datapoollist</param>
        /// <param name="index">index of datapoollist item</param>
        /// <param name="value">value to write to datapoollist item</param>
        Task WriteDatapoolList(QualifiedIdentifier name, uint index, ModelValue value);

        /// <summary>
        /// Insert an item at position 'index' and write a value to the new created datapoollist item.
        /// </summary>
        /// <param name="name">name of datapoollist</param>
        /// <param name="index">index of datapoollist item</param>
        /// <param name="value">value to write to datapoollist item</param>
        Task InsertDatapoolListItem(QualifiedIdentifier name, uint index, ModelValue value);

        /// <summary>
        /// Removes an existing datapoollist item by list name at index.
        /// </summary>
        /// <param name="name">name of datapoollist</param>
        /// <param name="index">index of datapoollist item</param>
        Task RemoveDatapoolListItem(QualifiedIdentifier name, uint index);
    }
}
