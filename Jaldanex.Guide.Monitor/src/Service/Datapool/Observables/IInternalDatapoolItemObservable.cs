/*
 * Extends the public datapool item observable with internal members that start and stop
 * observation asynchronously and replace the referenced DatapoolItem.
 */
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Datapools;

namespace Jaldanex.Guide.Monitor.Service.Datapool.Observables
{
    internal interface IInternalDatapoolItemObservable : IDatapoolItemObservable
    {
        Task StartObservingAsync();

        Task StopObservingAsync();

        void UpdateReferencedItem(DatapoolItem referenceItem);
    }
}
