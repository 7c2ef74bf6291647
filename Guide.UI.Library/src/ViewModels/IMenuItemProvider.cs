/*
 * Contributes menu items for the menu named by MenuId, built from a context object.
 */
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public interface IMenuItemProvider
    {
        string MenuId { get; }

        IEnumerable<IMenuItemViewModel> CreateMenuItems(object context);
    }
}
