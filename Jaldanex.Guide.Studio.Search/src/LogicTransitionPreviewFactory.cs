/*
 * Specializes the generic transition preview builder for Logic state machines. All behaviour comes
 * from the base class, which receives the two injected services unchanged.
 */
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class LogicTransitionPreviewFactory : AbstractTransitionPreviewFactory<Logic>
    {
        /// <summary>
        /// MEF fills both parameters from its container when it creates the exported part.
        /// </summary>
        [ImportingConstructor]
        public LogicTransitionPreviewFactory(Workbench.IEditorFactoryService editorFactoryService, IModelPathController controller) : base(editorFactoryService, controller)
        {
        }
    }
}
