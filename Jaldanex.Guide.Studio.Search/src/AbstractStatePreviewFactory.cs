/*
 * Supplies search previews for state elements whose tag type is TTag: CanHandleResult accepts a
 * model part only when it implements IStateBase<TTag>, and CreatePreview then wraps that part, the
 * project context and both injected services into a StatePreviewViewModel.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Factory for creating a preview of StateBase elements.
    /// </summary>
    /// <typeparam name="TTag">our specialized state tag type</typeparam>
    public abstract class AbstractStatePreviewFactory<TTag> : ISearchPreviewFactory, ISearchFactory where TTag : IStateTag
    {
        private readonly IEditorFactoryService _editorFactoryService;
        private readonly IModelPathController _modelPathController;

        /// <summary>
        /// Both services are stored as given and handed to every preview this factory creates.
        /// </summary>
        protected AbstractStatePreviewFactory(IEditorFactoryService editorFactoryService,
            IModelPathController controller)
        {
            _editorFactoryService = editorFactoryService;
            _modelPathController = controller;
        }

        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart) =>
            modelPart is IStateBase<TTag>;

        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            // The cast relies on CanHandleResult having accepted this part; a part of another type
            // throws InvalidCastException here.
            var state = (IStateBase<TTag>) modelPart;
            return new StatePreviewViewModel(state, projectContext, _editorFactoryService, _modelPathController);
        }
    }
}
