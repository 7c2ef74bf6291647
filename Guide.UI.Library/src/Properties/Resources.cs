/*
 * Strongly typed access to the library's localizable strings in Resources.resx (embedded as
 * Jaldanex.Guide.Properties.Resources); Culture overrides the UI culture for lookups.
 */
using System.Globalization;
using System.Resources;

namespace Jaldanex.Guide.Properties
{
    /// <summary>
    /// Each property looks up the resource whose name equals the property's own name.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Created on first use and reused afterwards. The base name must match the embedded
        /// resources, or lookups throw MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Jaldanex.Guide.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// While null, lookups use the thread's current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The key comes from nameof, so renaming a property changes the name looked up, and the
        /// resx entry must be renamed with it.
        /// </summary>
        internal static string Command_ZoomIn => Get(nameof(Command_ZoomIn));
        internal static string Command_ZoomOut => Get(nameof(Command_ZoomOut));
        internal static string Command_ZoomReset => Get(nameof(Command_ZoomReset));
        internal static string Dialog_ButtonOk => Get(nameof(Dialog_ButtonOk));
        internal static string Dialog_ButtonCancel => Get(nameof(Dialog_ButtonCancel));
        internal static string Dialog_ButtonClose => Get(nameof(Dialog_ButtonClose));
        internal static string Dialog_ButtonYes => Get(nameof(Dialog_ButtonYes));
        internal static string Dialog_ButtonNo => Get(nameof(Dialog_ButtonNo));
        internal static string ContentViewModel_Error_OpenHyperlink => Get(nameof(ContentViewModel_Error_OpenHyperlink));
        internal static string ContentViewModel_Title_OpenHyperlinkError => Get(nameof(ContentViewModel_Title_OpenHyperlinkError));

        /// <summary>
        /// GetString returns null for a name found in no culture of the fallback chain.
        /// </summary>
        private static string Get(string name) => ResourceManager.GetString(name, Culture);
    }
}
