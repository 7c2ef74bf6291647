// Stand-in for the Studio editor (host program, not in this repository): what a drag carries.
using System.Windows;
using Jaldanex.Guide.Studio.Model.Asset;

namespace Jaldanex.Guide.Studio.Tools.DnD
{
    public static class AssetDragDropExtensions
    {
        /// <summary>The asset dragged from the asset library, or null.</summary>
        public static IAsset GetAsset(this IDataObject dataObject)
        {
            return dataObject.GetData(typeof(IAsset)) as IAsset;
        }
    }
}
