// Stand-in for the Studio editor (host program, not in this repository): the ids of the asset library's menus.
namespace Jaldanex.Guide.Studio.Assets
{
    public static class AssetMenus
    {
        /// <summary>The id of the context menu of the assets of one type.</summary>
        public static string ContextMenuForAsset(string assetType)
        {
            return "asset-context-menu:" + assetType;
        }
    }
}
