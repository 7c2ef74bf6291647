// Stand-in for the Studio editor (host program, not in this repository): creates the editor of a model part
// (for previews); the stand-in's editor is the plain EditorViewModel.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench
{
    public interface IEditorFactoryService
    {
        IEditorViewModel CreateEditor(IProjectContext projectContext, IModelPart part);
    }

    [Export(typeof(IEditorFactoryService))]
    public class EditorFactoryService : IEditorFactoryService
    {
        public IEditorViewModel CreateEditor(IProjectContext projectContext, IModelPart part)
        {
            return part is IModelElement ? new EditorViewModel(part) : null;
        }
    }
}
