// Stand-in for the Studio editor (host program, not in this repository): the Studio's menu definition of the
// navigation trees' context menu: its standard items (routed commands, which the tree's view routes to its
// commands).
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Mvvm
{
    [Export(typeof(IMenuItemProvider))]
    public class NavigationTreeContextMenuProvider : IMenuItemProvider
    {
        public string MenuId => "navigation-tree-contextmenu";

        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            yield return DefaultMenuItemViewModels.Copy;
            yield return DefaultMenuItemViewModels.Paste;
            yield return DefaultMenuItemViewModels.ReferenceSearch;
            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
            yield return DefaultMenuItemViewModels.Delete;
        }
    }
}
