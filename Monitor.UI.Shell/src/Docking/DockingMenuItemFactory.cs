/*
 * Supplies the entries of the docking menu. There is one item per dockable component factory,
 * which opens a new window of that kind, followed by an item that resets the shell to the default
 * layout. Component items go in ComponentGroup with their sorted position as Order, and the reset
 * item goes in ResetGroup. DockingMenus holds the menu id this provider answers to and the two
 * groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Prism.Commands;
using MonitorTexts = Jaldanex.Guide.Monitor.Properties.Resources;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    public static class DockingMenus
    {
        public const string DOCKING_MENU = "docking-menu";
        public static readonly MenuGroup ComponentGroup = new MenuGroup("components", 10);
        public static readonly MenuGroup ResetGroup = new MenuGroup("reset", 20);
    }

    [Export(typeof(IMenuItemProvider))]
    internal class DockingMenuItemProvider : IMenuItemProvider
    {
        private readonly IDockableWindowController _dockableWindowController;
        private readonly IEnumerable<IDockableComponentFactory> _dockComponentFactories;

        public string MenuId => DockingMenus.DOCKING_MENU;

        [ImportingConstructor]
        public DockingMenuItemProvider(
            IDockableWindowController dockableWindowController,
            [ImportMany] IEnumerable<IDockableComponentFactory> dockComponentFactories)
        {
            _dockableWindowController = dockableWindowController;
            _dockComponentFactories = dockComponentFactories;
        }

        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            // The context must be the shell view model, which every command below captures; the
            // check runs before the cast.
            Precondition.Requires<ArgumentException>(context is IShellViewModel);
            IShellViewModel shellViewModel = (IShellViewModel) context;

            List<IMenuItemViewModel> menuItems = CreateComponentMenuItems(shellViewModel);
            IMenuItemViewModel menuItem = CreateResetToDefaultLayoutMenuItem(shellViewModel);
            menuItems.Add(menuItem);
            return menuItems;
        }

        private List<IMenuItemViewModel> CreateComponentMenuItems(IShellViewModel shellViewModel)
        {
            // Sorted by title in the current culture, and the position in that order becomes
            // Order: titles Trace, Alarms and Map give Alarms 0, Map 1 and Trace 2.
            return _dockComponentFactories.OrderBy(f => f.Title, StringComparer.CurrentCulture)
                .Select((factory, order) => CreateComponentMenuItem(factory, order, shellViewModel))
                .ToList();
        }

        private IMenuItemViewModel CreateComponentMenuItem(IDockableComponentFactory factory, int order,
            IShellViewModel shellViewModel)
        {
            return new MenuItemViewModel
            {
                Header = factory.Title,
                Command = new DelegateCommand(() =>
                {
                    // Each click creates another window through the controller, which gives it a
                    // fresh content id, so the same component can be open more than once.
                    _dockableWindowController.CreateDockableComponent(shellViewModel, factory);
                }),
                Group = DockingMenus.ComponentGroup,
                Order = order,
            };
        }

        private static IMenuItemViewModel CreateResetToDefaultLayoutMenuItem(
            IShellViewModel shellViewModel)
        {
            // No Order is set; this item is kept apart from the component items by its group only.
            var menuItem = new MenuItemViewModel
            {
                Header = MonitorTexts.ResetToDefaultLayoutViewTitle,
                Command = new DelegateCommand(shellViewModel.ResetToDefaultLayout),
                Group = DockingMenus.ResetGroup
            };
            return menuItem;
        }
    }
}
