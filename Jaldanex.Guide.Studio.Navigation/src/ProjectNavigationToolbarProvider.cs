/*
 * A MEF-exported menu item provider that fills the project tree toolbar with a single Synchronize
 * button wired to the project navigation view model's SynchronizeCommand.
 */
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    [Export(typeof(IMenuItemProvider))]
    internal class ProjectNavigationToolbarProvider : IMenuItemProvider
    {
        public string MenuId
        {
            get { return "project-tree-toolbar"; }
        }

        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            // Because this is an iterator method, the precondition runs on first enumeration, not
            // when CreateMenuItems is called.
            Precondition.Requires<ArgumentException>(context is ProjectNavigationViewModel);

            var vm = (ProjectNavigationViewModel)context;
            yield return new MenuItemViewModel
            {
                Header = Resources.Toolbar_Synchronize,
                Icon = "Icon.Sync-M",
                Command = vm.SynchronizeCommand
            };
        }
    }
}
