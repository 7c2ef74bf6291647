// Stand-in for the Studio editor (host program, not in this repository): what a drag from one of the
// Studio's trees carries: where it started, the dragged tree item and its model element.
using System.Windows;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Workbench
{
    public static class DragDropExtensions
    {
        public enum DragSource
        {
            None,
            NavigationTree
        }

        private const string DRAG_ITEM = "Jaldanex.Guide.Studio.DragItem";

        public static void SetDragSource(this IDataObject data, DragSource source) => data.SetData(typeof(DragSource), source);

        public static DragSource GetDragSource(this IDataObject data) =>
            data.GetDataPresent(typeof(DragSource)) ? (DragSource)data.GetData(typeof(DragSource)) : DragSource.None;

        public static void SetDragItem(this IDataObject data, object item) => data.SetData(DRAG_ITEM, item);

        public static void SetModelElement(this IDataObject data, IModelElement element) => data.SetData(typeof(IModelElement), element);

        public static IModelElement GetModelElement(this IDataObject data) => data.GetData(typeof(IModelElement)) as IModelElement;
    }
}
