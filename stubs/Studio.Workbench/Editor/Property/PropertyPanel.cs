// Stand-in for the Studio editor (host program, not in this repository): the property panel's texts and
// the icons of a value's source indicator (where a value comes from: a link, a script, variants).
namespace Jaldanex.Guide.Studio.Editor.Property
{
    public static class PropertySourceIndicator
    {
        public const string LinkToDatapoolItem = "Icon.DatapoolLink-S";
        public const string ConvertToScript = "Icon.Script-S";
        public const string LanguageSupport = "Icon.Language-S";
        public const string SkinSupport = "Icon.Skin-S";
    }

    public static class Resources
    {
        public static string PropertyPanel_Add_Datapool_Link => "Link to datapool item...";
        public static string PropertyPanel_Change_Datapool_Link => "Change datapool link...";
        public static string PropertyPanel_Remove_Link => "Remove link";
        public static string PropertyPanel_Convert_ToScript => "Convert to script";
        public static string PropertyPanel_Convert_ToPlainValue => "Convert to plain value";
        public static string PropertyPanel_Convert_ToPlainValues => "Convert to plain values";
        public static string PropertyPanel_Add_Language_Support => "Add language support";
        public static string PropertyPanel_Remove_Language_Support => "Remove language support";
        public static string PropertyPanel_Add_Skin_Support => "Add skin support";
        public static string PropertyPanel_Remove_Skin_Support => "Remove skin support";
        public static string PropertyPanel_AddMultiFontSupport => "Add multi-font support";
        public static string PropertyPanel_RemoveMultiFontSupport => "Remove multi-font support";
    }
}
