/*
 * Lists the implementation kinds a datapool item can have; Invalid is declared first, so it has
 * value zero and is the default.
 */
namespace Jaldanex.Guide.Monitor.Model.Datapools
{
    public enum ImplementationType
    {
        Invalid,
        Scalar,
        List,
        WindowedList,
        VirtualScalar,
        VirtualList,
        ReferenceDp,
        ReferenceListDp,
        ReferenceListElement,
        ReferenceListElementDp,
        Table,
        ConfigItem,
        Signal,
        AggregationDataPoolItem,
        MediumSimItem,
        Indirection
    }
}
