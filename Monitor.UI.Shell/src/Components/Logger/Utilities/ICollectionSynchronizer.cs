/*
 * Contract that enables UI synchronization for a collection guarded by the given lock object.
 */
using System.Collections;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    interface ICollectionSynchronizer
    {
        void SetUiSynchronizationFor(IEnumerable collection, object lockObject);
    }
}
