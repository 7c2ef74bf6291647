using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Model.Datapools
{
    /// <summary>
    /// Represents an item in a data pool.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name} ({InternalItemId})")]
    public class DatapoolItem
    {
        /// <summary>
        /// Constructs a datapool item.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <param name="internalItemId">String identifier for the datapool item.</param>
        /// <param name="namespaceId">String identifier for the namespace of the item.</param>
        /// <param name="implementationType">Type of the item.</param>
        /// <param name="valueType">Type of the item's value.</param>
        /// <param name="itemType">Type of the datapool item.</param>
        /// <param name="itemMode">Read/write mode for the datapool item.</param>
        public DatapoolItem(string name, string internalItemId, string namespaceId, ImplementationType implementationType, ModelType valueType, ModelType itemType, DpItemMode itemMode)
        {
            Name = name;
            InternalItemId = internalItemId;
            NamespaceId = namespaceId;
            ImplementationType = implementationType;
            ValueType = valueType;
            ItemType = itemType;
            ItemMode = itemMode;
        }

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the internal name of the item.
        /// </summary>
        public string InternalItemId { get; }

        /// <summary>
        /// Gets the identifier of the item's namespace.
        /// </summary>
        public string NamespaceId { get; }

        /// <summary>
        /// Gets the implementation type of the item.
        /// </summary>
        public ImplementationType ImplementationType { get; }

        /// <summary>
        /// Gets the type of the item value.
        /// </summary>
        public ModelType ValueType { get; }

        /// <summary>
        /// Gets the item type of the item.
        /// </summary>
        public ModelType ItemType { get; }

        /// <summary>
        /// Gets the mode of the item.
        /// </summary>
        public DpItemMode ItemMode { get; }

        /// <summary>
        /// Returns the name of this <see cref="DatapoolItem"/> as a string.
        /// </summary>
        /// <returns>The name of this <see cref="DatapoolItem"/>.</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
