using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// The <see cref="ISearchPreviewFactory"/> for <see cref="IEvent"/> instances
    /// </summary>
    [Export(typeof(ISearchPreviewFactory))]
    internal class EventPreviewFactory : ISearchPreviewFactory
    {
        readonly IDispatcher _dispatcher;

        /// <summary>
        /// Creates a new instance of the <see cref="EventPreviewFactory"/> class
        /// </summary>
        /// <param name="dispatcher">the dispatcher</param>
        [ImportingConstructor]
        public EventPreviewFactory(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <inheritdoc />
        public bool CanHandleResult(IProjectContext projectContext,
                IModelPart modelPart)
        {
            return modelPart is IEvent;
        }

        /// <inheritdoc />
        public ISearchPreviewViewModel CreatePreview(
            IProjectContext projectContext, IModelPart modelPart)
        {
            IEvent evt = (IEvent) modelPart;
            return new EventPreviewViewModel(evt, projectContext, _dispatcher);
        }
    }
}
