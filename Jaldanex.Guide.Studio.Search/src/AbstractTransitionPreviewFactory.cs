/*
 * Base for preview factories over the transitions of one kind of state machine, chosen by the tag
 * type. A part is accepted when it implements the tagged transition interface, and CreatePreview
 * wraps it in a TransitionPreviewViewModel together with the project context.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Previews the transitions of one kind of state machine: their event, condition and action.
    /// </summary>
    public abstract class AbstractTransitionPreviewFactory<TTag> : ISearchPreviewFactory where TTag : IStateTag
    {
        protected AbstractTransitionPreviewFactory(IEditorFactoryService editorFactoryService, IModelPathController controller)
        {
        }

        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart) =>
            modelPart is ITransitionBase<TTag>;

        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            // The cast throws InvalidCastException for a part that is not an ITransitionBase, so
            // this is meant only for parts CanHandleResult accepted.
            return new TransitionPreviewViewModel((ITransitionBase)modelPart, projectContext);
        }
    }
}
