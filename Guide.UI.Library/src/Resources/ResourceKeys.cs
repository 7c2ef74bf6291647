/*
 * String keys for looking up icon resources, kept as constants so every caller uses one spelling.
 */
namespace Jaldanex.Guide.Ui.Resources
{
    public static class ResourceKeys
    {
        /// <summary>
        /// Each key follows the pattern Icon.Name-S; a key that differs by any character would not
        /// match the resource it names.
        /// </summary>
        public const string ICON_FUNCTIONS_S = "Icon.Functions-S";
        public const string ICON_HIDE_NAMESPACE_S = "Icon.HideNamespace-S";
        public const string ICON_INCLUDE_SUBNAMESPACE_S = "Icon.IncludeSubnamespace-S";
        public const string ICON_KEYWORDS_S = "Icon.Keywords-S";
        public const string ICON_LOCAL_VARIABLES_S = "Icon.LocalVariables-S";
        public const string ICON_NAMESPACE_S = "Icon.Namespace-S";
        public const string ICON_TRIGGER_LIST_S = "Icon.TriggerList-S";
    }
}
