// Stand-in for the Studio editor (host program, not in this repository): creates the editor of a model part
// (for previews); the stand-in's editor is the plain EditorViewModel.
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench
{
    public interface IEditorFactoryService
    {
        bool CanCreateEditor(IProjectContext projectContext, IModelPart part);

        IEditorViewModel CreateEditor(IProjectContext projectContext, IModelPart part);
    }

    [Export(typeof(IEditorFactoryService))]
    public class EditorFactoryService : IEditorFactoryService
    {
        public bool CanCreateEditor(IProjectContext projectContext, IModelPart part) => part is IModelElement;

        public IEditorViewModel CreateEditor(IProjectContext projectContext, IModelPart part)
        {
            return CanCreateEditor(projectContext, part) ? new EditorViewModel(part) : null;
        }
    }
}
