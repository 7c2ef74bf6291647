/*
 * Defines the identifier of the VTA context menu and a shared condition menu group.
 */
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    public static class VtaMenus
    {
        public const string VTA_CONTEXT_MENU = "vta-contextmenu";
        public static readonly MenuGroup ConditionGroup = new MenuGroup("condition", 25);
    }
}
