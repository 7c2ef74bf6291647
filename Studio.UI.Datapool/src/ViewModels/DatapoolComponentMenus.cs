/*
 * Holds the constant identifier string for the datapool context menu.
 */
namespace Jaldanex.Guide.Studio.Datapool.ViewModels
{
    public static class DatapoolComponentMenus
    {
        public const string CONTEXT_MENU = "datapool-contextmenu";
    }
}
