/*
 * Typed access to the navigation panels' texts. Each property looks up its own name in a lazily
 * created ResourceManager, so the property name must match a key in the resource file. Lookups use
 * Culture. When Culture is null, the ResourceManager falls back to the current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// The texts of the navigation panels, from the embedded Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Created on first use and then kept. The base name and this assembly decide which
        /// embedded resources are read. If neither matches, lookups throw
        /// MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Jaldanex.Guide.Studio.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null for a name with no entry, so a missing key gives a null text
        /// rather than an error.
        /// </summary>
        private static string Get(string name) => ResourceManager.GetString(name, Culture);

        /// <summary>
        /// nameof keeps each key equal to its property name. Renaming a property changes the key it
        /// reads.
        /// </summary>
        internal static string Category_DynamicStatemachines => Get(nameof(Category_DynamicStatemachines));
        internal static string Category_DynamicStatemachines_Tooltip => Get(nameof(Category_DynamicStatemachines_Tooltip));
        internal static string Category_Statemachines => Get(nameof(Category_Statemachines));
        internal static string Category_Statemachines_Tooltip => Get(nameof(Category_Statemachines_Tooltip));
        internal static string Category_Templates => Get(nameof(Category_Templates));
        internal static string Category_Templates_Tooltip => Get(nameof(Category_Templates_Tooltip));
        internal static string ContextMenu_ConvertToElseTransition => Get(nameof(ContextMenu_ConvertToElseTransition));
        internal static string ContextMenu_JumpToOriginTemplate => Get(nameof(ContextMenu_JumpToOriginTemplate));
        internal static string ContextMenu_Open => Get(nameof(ContextMenu_Open));
        internal static string CopyPaste_SelfReferencingLink_Text => Get(nameof(CopyPaste_SelfReferencingLink_Text));
        internal static string CopyPaste_SelfReferencingLink_Title => Get(nameof(CopyPaste_SelfReferencingLink_Title));
        /// <summary>
        /// The two panel titles, read by the factories' Title properties.
        /// </summary>
        internal static string NavigationArea_All => Get(nameof(NavigationArea_All));
        internal static string NavigationArea_Outline => Get(nameof(NavigationArea_Outline));
        internal static string Toolbar_Synchronize => Get(nameof(Toolbar_Synchronize));
    }
}
