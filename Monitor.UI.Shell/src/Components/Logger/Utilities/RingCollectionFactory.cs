/*
 * Creates RingCollection instances through MEF so callers such as LogQueue receive a bounded
 * collection without constructing one directly.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    [Export(typeof(IRingCollectionFactory))]
    internal class RingCollectionFactory : IRingCollectionFactory
    {
        public IRingCollection<T> Create<T>(uint sizeLimit, uint chunkRemoveSize)
        {
            return new RingCollection<T>(sizeLimit, chunkRemoveSize);
        }
    }
}
