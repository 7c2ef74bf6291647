/*
 * Builds the menu items for a menu id and a context object.
 */
using System.Collections.Generic;

namespace Jaldanex.Guide.Ui.ViewModels
{
    public interface IMenuFactory
    {
        IEnumerable<IMenuItemViewModel> CreateMenu(string menuId, object context);
    }
}
