using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Behavior;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// Defines the <see cref="NamespaceContextMenuProvider" />.
    /// </summary>
    [Export(typeof(IMenuItemProvider))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class NamespaceContextMenuProvider : IMenuItemProvider
    {
        /// <summary>
        /// The add new namespace command <see cref="RoutedUICommand" />.
        /// </summary>
        public static readonly RoutedUICommand AddNamespace = MenuCommands.AddNamespace;

        /// <summary>
        /// Gets the id of this menu.
        /// </summary>
        public string MenuId => "namespace-contextmenu";

        /// <summary>
        /// Creates the menu items for a given context.
        /// </summary>
        /// <param name="context">The context object (i.e., selected model part[s]).</param>
        /// <returns>A list of <see cref="IMenuItemViewModel" />s to be shown in the menu.</returns>
        public IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
        {
            yield return new MenuItemViewModel
            {
                Command = AddNamespace,
                Header = AddNamespace.Text,
                Group = DefaultMenuItemViewModels.CopyPasteGroup,
                Order = 100
            };

            yield return DefaultMenuItemViewModels.Rename;
            yield return DefaultMenuItemViewModels.RenameGlobal;
            yield return DefaultMenuItemViewModels.Delete;
        }
    }
}
