/*
 * Supplies the animation editor's curve context menu, exported for discovery as a menu item
 * provider and identified by its menu id.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using Ui.ViewModels;
    using Mvvm;

    [Export(typeof(IMenuItemProvider))]
    internal class AnimationCurveMenuProvider : IMenuItemProvider
    {
        public string MenuId => "animationeditor-curve-contextmenu";

        /// <summary>
        /// Yields the same six default items in a fixed order and ignores the context.
        /// </summary>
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
