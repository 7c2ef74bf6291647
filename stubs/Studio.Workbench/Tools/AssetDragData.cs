// Stand-in for the Studio editor (host program, not in this repository): puts a dragged asset into the drag
// data (DnD.DragDropExtensions.GetAsset reads it back).
using System.Windows;
using Jaldanex.Guide.Studio.Model.Asset;

namespace Jaldanex.Guide.Studio.Tools
{
    public static class AssetDragData
    {
        public static void SetAsset(this IDataObject dataObject, IAsset asset)
        {
            dataObject.SetData(typeof(IAsset), asset);
        }
    }
}
