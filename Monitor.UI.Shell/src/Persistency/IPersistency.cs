using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.Persistency
{
    /// <summary>
    /// Represents a component that supports the concept of persistency meaning that is consists of a state that can be stored and
    /// restored at any time.
    /// </summary>
    [InheritedExport(typeof(IPersistency))]
    public interface IPersistency
    {
        /// <summary>
        /// Gets the data type that is used as persistent state object.
        /// </summary>
        Type DataType { get; }

        /// <summary>
        /// Restores the persistent state of the component from a persistent state object.
        /// </summary>
        /// <param name="persistencyState">The persistent state object that contains all the information to restore the persistent state.</param>
        void RestorePersistentState(object persistencyState);

        /// <summary>
        /// Creates the persistent state object for the current state of the component.
        /// </summary>
        /// <returns>The persistent state object for the component filled with the current state information.</returns>
        object CreatePersistentState();
    }
}
