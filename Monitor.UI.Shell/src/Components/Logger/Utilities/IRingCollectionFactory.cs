/*
 * Contract for creating ring collections from a size limit and a chunk remove size.
 */
namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    internal interface IRingCollectionFactory
    {
        IRingCollection<T> Create<T>(uint sizeLimit, uint chunkRemoveSize);
    }
}
