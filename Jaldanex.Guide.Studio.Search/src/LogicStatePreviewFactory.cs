/*
 * Specializes the generic state preview builder for Logic state machines and adds no behaviour of
 * its own beyond the base class.
 */
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class LogicStatePreviewFactory : AbstractStatePreviewFactory<Logic>
    {
        /// <summary>
        /// Marked for MEF so the container, not callers, supplies both services on creation.
        /// </summary>
        [ImportingConstructor]
        public LogicStatePreviewFactory(Workbench.IEditorFactoryService editorFactoryService, IModelPathController controller) : base(editorFactoryService, controller)
        {
        }
    }
}
