using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Model.Datapools
{
    /// <summary>
    /// Represents a data pool module used in Guide.
    /// </summary>
    public class Module
    {
        /// <summary>
        /// Constructor for the Module class.
        /// </summary>
        /// <param name="items">List of datapool items.</param>
        public Module(IEnumerable<DatapoolItem> items)
        {
            Items = items;
        }

        /// <summary>
        /// Gets the list of datapool items.
        /// </summary>
        public IEnumerable<DatapoolItem> Items { get; private set; }
    }
}
