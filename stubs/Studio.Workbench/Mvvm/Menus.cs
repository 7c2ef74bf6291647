// Stand-in for the Studio editor (host program, not in this repository): the Studio's standard context
// menu items. Their commands are routed commands; a view binds each to its view model's command (see
// Behavior.CommandRouting).
using System.Windows.Input;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Mvvm
{
    public static class MenuCommands
    {
        public static readonly RoutedUICommand AddNamespace = new RoutedUICommand("Add namespace", nameof(AddNamespace), typeof(MenuCommands));
    }

    public static class DefaultMenuItemViewModels
    {
        public static readonly MenuGroup CopyPasteGroup = new MenuGroup("copy-paste", 100);
        public static readonly MenuGroup NavigationGroup = new MenuGroup("navigation", 200);
        public static readonly MenuGroup EditGroup = new MenuGroup("edit", 300);

        public static readonly IMenuItemViewModel Copy = Create(System.Windows.Input.ApplicationCommands.Copy, CopyPasteGroup, 10);
        public static readonly IMenuItemViewModel Paste = Create(System.Windows.Input.ApplicationCommands.Paste, CopyPasteGroup, 20);
        public static readonly IMenuItemViewModel Move = Create(Tools.ApplicationCommands.Move, CopyPasteGroup, 30);
        public static readonly IMenuItemViewModel ReferenceSearch = Create(Tools.ApplicationCommands.ReferenceSearch, NavigationGroup, 10);
        public static readonly IMenuItemViewModel Rename = Create(Tools.ApplicationCommands.Rename, EditGroup, 10);
        public static readonly IMenuItemViewModel RenameGlobal = Create(Tools.ApplicationCommands.RenameGlobal, EditGroup, 20, "Icon.GlobalRename-S");
        public static readonly IMenuItemViewModel Delete = Create(System.Windows.Input.ApplicationCommands.Delete, EditGroup, 30);

        private static IMenuItemViewModel Create(RoutedUICommand command, MenuGroup group, int order, object icon = null)
        {
            return new MenuItemViewModel { Command = command, Header = command.Text, Group = group, Order = order, Icon = icon };
        }
    }
}
