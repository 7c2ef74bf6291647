// Stand-in for the Studio editor (host program, not in this repository): the Studio's shared texts that
// the plug-ins show (panel titles by category).
namespace Jaldanex.Guide.Studio.UiLibrary
{
    public static class Resources
    {
        public static string Category_Events => "Events";

        public static string Category_Datapool => "Datapool";

        public static string Category_Asset => "Assets";
    }
}
