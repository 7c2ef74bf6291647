namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// Common identifiers for navigation tree menus
    /// </summary>
    public static class NavigationTreeMenus
    {
        /// <summary>
        /// The context menu for the navigation tree
        /// </summary>
        public const string CONTEXT_MENU_PROJECT_TREE = "navigation-tree-contextmenu";

        /// <summary>
        /// The toolbar menu for the project tree
        /// </summary>
        public const string TOOLBAR_PROJECT_TREE = "project-tree-toolbar";

        /// <summary>
        /// The toolbar menu for the outline tree
        /// </summary>
        public const string TOOLBAR_OUTLINE_TREE = "outline-tree-toolbar";
    }
}
