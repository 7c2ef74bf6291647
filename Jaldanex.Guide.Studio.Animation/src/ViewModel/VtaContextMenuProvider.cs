/*
 * Fills the view transition animation context menu for the animation view model passed as context:
 * first the two condition items bound to that view model's commands in the condition group, then
 * the shared copy, paste, reference search, rename, global rename and delete items.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using AnimationEditor;
    using Ui.ViewModels;
    using Mvvm;

    [Export(typeof(IMenuItemProvider))]
    internal class VtaContextMenuProvider : IMenuItemProvider
    {
        public string MenuId => VtaMenus.VTA_CONTEXT_MENU;

        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            // The method is an iterator, so this cast runs on the first enumeration, not at the
            // call; a context that is not an IViewTransitionAnimationViewModel then throws
            // InvalidCastException.
            var animation = (IViewTransitionAnimationViewModel)context;
            // Order 10 and 20 put adding a condition before deleting one within the condition
            // group.
            yield return new MenuItemViewModel { Header = Resources.VtaContextMenu_AddCondition, Command = animation.AddCondition, Group = VtaMenus.ConditionGroup, Order = 10 };
            yield return new MenuItemViewModel { Header = Resources.VtaContextMenu_DeleteCondition, Command = animation.DeleteCondition, Group = VtaMenus.ConditionGroup, Order = 20 };
            yield return DefaultMenuItemViewModels.Copy;
            yield return DefaultMenuItemViewModels.Paste;
            yield return DefaultMenuItemViewModels.ReferenceSearch;
            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
            yield return DefaultMenuItemViewModels.Delete;
        }
    }
}
