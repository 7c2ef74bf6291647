// Stand-in for the Studio editor (host program, not in this repository): services a workbench part
// registers so the Studio can navigate to a model part in it and focus it.
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Workbench.Regions
{
    public interface INavigationService
    {
        void NavigateTo(IModelPart part, bool openInNew = false);
    }

    public interface IFocusService
    {
        void RequestFocus();
    }
}
