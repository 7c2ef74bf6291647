/*
 * Base of the drop handlers that turn an asset dragged from the asset library into a widget: it accepts a
 * drop of an asset its subclass handles onto a widget, works out where the new widget goes (into the
 * target, or before or after it among its parent's children) and hands the creation to the subclass.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Tools.DnD;

namespace Jaldanex.Guide.Studio.Assets.ViewModels
{
    public abstract class AssetElementDropHandlerBase : IModelElementDropHandler
    {
        protected abstract string WidgetType { get; }

        protected abstract bool CanHandleAsset(IAsset asset);

        protected abstract Task<IWidget> CreateWidget(ModelElementDropEventArgs args);

        public bool CanHandleElement(ModelElementDropEventArgs args)
        {
            IAsset asset = args.DropData?.GetAsset();
            return asset != null && CanHandleAsset(asset);
        }

        public bool CanDrop(ModelElementDropEventArgs args)
        {
            if (!(args.TargetElement is IWidget target))
            {
                return false;
            }

            // Beside the root widget there is no place: the new widget goes into it.
            args.ActualDropOrder = target.Parent is IWidget ? args.DropOrder : DropOrder.Into;
            return true;
        }

        public async Task<IModelElement> Drop(ModelElementDropEventArgs args)
        {
            args.Handled = true;
            return await CreateWidget(args);
        }

        /// <summary>The index among the children of the actual target at which the new widget goes.</summary>
        protected int GetListInsertLocation(IWidget target, DropOrder dropOrder)
        {
            if (dropOrder == DropOrder.Into)
            {
                return target.GetChildren().Count;
            }

            int index = ((IWidget)target.Parent).GetChildren().IndexOf(target);
            return dropOrder == DropOrder.After ? index + 1 : index;
        }

        /// <summary>The widget that gets the new widget as its child.</summary>
        protected IWidget GetActualTarget(DropOrder dropOrder, IWidget target)
        {
            return dropOrder == DropOrder.Into ? target : (IWidget)target.Parent;
        }

        /// <summary>Where the drop was, within the target; beside a widget at the parent's origin.</summary>
        protected Point GetWidgetPosition(ModelElementDropEventArgs args)
        {
            return args.ActualDropOrder == DropOrder.Into ? args.Position : new Point(0, 0);
        }

        /// <summary>The asset's file, relative to the project folder, as resources refer to it.</summary>
        protected string GetResourcePath(IAsset asset)
        {
            return asset.Path;
        }

        protected void SetPropertyValue(IWidget widget, string propertyName, ModelValue value)
        {
            widget.SetPropertyValue(widget.FindPropertyByName(propertyName), value);
        }
    }
}
