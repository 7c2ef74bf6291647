/*
 * Callback for new values of an observable after subscribing through
 * IDatapoolItemObservable.Subscribe.
 */
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public interface IDatapoolItemObserver
    {
        void OnValueChanged(IDatapoolItemObservable source, ModelValue value);
    }
}
