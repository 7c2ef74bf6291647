/*
 * Creates a SourceIndicatorViewModel for an observable and passes in the namespace service
 * imported through MEF. Each call returns a new indicator that subscribes itself to the
 * observable, so the caller detaches it through Unsubscribe.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Service.Namespace;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool.ViewModels
{
    [Export(typeof(ISourceIndicatorViewModelFactory))]
    internal class SourceIndicatorViewModelFactory : ISourceIndicatorViewModelFactory
    {
        private readonly INamespaceService _namespaceService;

        [ImportingConstructor]
        public SourceIndicatorViewModelFactory(INamespaceService namespaceService)
        {
            _namespaceService = namespaceService;
        }

        public ISourceIndicatorViewModel Create(IDatapoolItemObservable observable)
        {
            return new SourceIndicatorViewModel(observable, _namespaceService);
        }
    }
}
