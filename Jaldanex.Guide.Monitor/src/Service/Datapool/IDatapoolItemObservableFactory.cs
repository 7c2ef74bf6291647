/*
 * Creates the internal observable for a datapool item, bound to the datapool service passed in.
 */
using Jaldanex.Guide.Monitor.Model.Datapools;
using Jaldanex.Guide.Monitor.Service.Datapool.Observables;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    interface IDatapoolItemObservableFactory
    {
        IInternalDatapoolItemObservable Create(DatapoolItem item, IDatapoolService datapoolService);
    }
}
