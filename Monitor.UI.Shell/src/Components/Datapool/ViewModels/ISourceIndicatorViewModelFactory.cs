/*
 * Contract for a factory that builds a source indicator view model from a datapool item
 * observable.
 */
using Jaldanex.Guide.Monitor.Service.Datapool;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    interface ISourceIndicatorViewModelFactory
    {
        ISourceIndicatorViewModel Create(IDatapoolItemObservable observable);
    }
}
