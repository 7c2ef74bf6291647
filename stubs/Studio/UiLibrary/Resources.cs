// Stand-in for the Studio editor (host program, not in this repository): the Studio's shared texts that
// the plug-ins show (panel titles by category, element headers, copy and paste messages). One class for all
// plug-ins: add keys here.
namespace Jaldanex.Guide.Studio.UiLibrary
{
    public static class Resources
    {
        public static string Category_Events => "Events";

        public static string Category_Datapool => "Datapool";

        public static string Category_Asset => "Assets";

        public static string CopyPaste_SelfReferencingLink_Title => "Paste";

        public static string CopyPaste_SelfReferencingLink_Text => "The element cannot be pasted: it would link to itself.";

        public static string ElementHeader_DatapoolItem => "Datapool item";
    }
}
