// Stand-in for the Studio editor (host program, not in this repository): opens a model part in a new
// panel of the named part factory (the factories are imported lazily: they import this controller themselves).
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench.Controller
{
    public interface INavigationController
    {
        void OpenInNew(IModelPart part, string partFactoryId, IWorkbenchViewModel workbench);

        /// <summary>Opens the part's element in the editor.</summary>
        void JumpTo(IModelPart part, IWorkbenchViewModel workbench);

        bool CanJumpTo(IModelPart part);
    }

    [Export(typeof(INavigationController))]
    public class NavigationController : INavigationController
    {
        private readonly IEnumerable<System.Lazy<IDockablePartFactory>> _factories;

        [ImportingConstructor]
        public NavigationController([ImportMany] IEnumerable<System.Lazy<IDockablePartFactory>> factories)
        {
            _factories = factories;
        }

        public void OpenInNew(IModelPart part, string partFactoryId, IWorkbenchViewModel workbench)
        {
            IDockablePartFactory factory = _factories.Select(f => f.Value).FirstOrDefault(f => f.Id == partFactoryId);
            if (factory == null || workbench == null)
            {
                return;
            }

            DockablePartViewModelBase newPart = factory.CreatePart(workbench, WorkbenchPartId.CreateNew(partFactoryId));
            workbench.Parts.Add(newPart);
            newPart.GetService<INavigationService>()?.NavigateTo(part);
        }

        public bool CanJumpTo(IModelPart part)
        {
            return part != null;
        }

        public void JumpTo(IModelPart part, IWorkbenchViewModel workbench)
        {
            if (part != null && workbench != null)
            {
                workbench.ActiveEditor = new EditorViewModel(part);
            }
        }
    }
}
