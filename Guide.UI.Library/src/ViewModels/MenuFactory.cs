/*
 * Builds one flat menu for a menu id by collecting items from every matching imported provider,
 * grouping them, and putting a separator between groups.
 */
using Jaldanex.Guide.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Jaldanex.Guide.Ui.ViewModels
{
    [Export(typeof(IMenuFactory))]
    internal class MenuFactory : IMenuFactory
    {
        /// <summary>
        /// Each provider is created on first access to Value.
        /// </summary>
        private readonly IEnumerable<Lazy<IMenuItemProvider>> _itemProviders;

        [ImportingConstructor]
        public MenuFactory([ImportMany] IEnumerable<Lazy<IMenuItemProvider>> itemProviders)
        {
            _itemProviders = itemProviders;
        }

        public IEnumerable<IMenuItemViewModel> CreateMenu(string menuId, object context)
        {
            Precondition.IsNotNull(menuId, nameof(menuId));

            // Value is read for every provider, including non-matching ones, because Select runs
            // before Where. The query is deferred until the foreach, and groups are sorted by
            // their group's Order.
            var subMenuItemGroups =
                _itemProviders
                .Select(p => p.Value)
                .Where(p => p.MenuId == menuId)
                .SelectMany(p => p.CreateMenuItems(context))
                .GroupBy(mi => mi.Group)
                .OrderBy(g => g.Key.Order);

            var menuItems = new List<IMenuItemViewModel>();

            foreach (var group in subMenuItemGroups)
            {
                // A separator goes only between groups: groups of 2 and 1 items give item, item,
                // separator, item.
                if (menuItems.Count > 0)
                {
                    menuItems.Add(MenuItemViewModel.Separator);
                }

                menuItems.AddRange(group.OrderBy(mi => mi.Order));
            }

            return menuItems;
        }
    }
}
