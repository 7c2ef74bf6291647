using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Data;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    /// <summary>
    /// MVVM conformant helper class to synchronize collections.
    /// </summary>
    [Export(typeof(ICollectionSynchronizer))]
    public class CollectionSynchronizer : ICollectionSynchronizer
    {
        private readonly IUiDispatcher _uiDispatcher;

        /// <summary>
        /// Constructor for CollectionSynchronizer.
        /// </summary>
        /// <param name="uiDispatcher">Required to do dispatching to the UI thread.</param>
        [ImportingConstructor]
        public CollectionSynchronizer(IUiDispatcher uiDispatcher)
        {
            _uiDispatcher = uiDispatcher;
        }

        /// <summary>
        /// Synchronize a collection.
        /// </summary>
        /// <param name="collection">Collection to synchronize.</param>
        /// <param name="lockObject">Synchronization object.</param>
        public void SetUiSynchronizationFor(IEnumerable collection, object lockObject)
        {
            _uiDispatcher.Invoke(() => BindingOperations.EnableCollectionSynchronization(collection, lockObject));
        }
    }
}
