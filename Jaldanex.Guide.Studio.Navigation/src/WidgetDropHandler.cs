/*
 * Reorders widgets by drag and drop as an exported model element drop handler. CanHandleElement
 * claims drops where both the target and the dragged element are widgets. CanDrop then requires
 * the drag to come from the navigation tree, settles the actual order mode and asks the widget
 * service whether the move is allowed. Drop repeats the same target calculation and performs the
 * move inside a write session. Because both go through GetActualOrderMode and GetActualTarget, the
 * move that is checked and the move that is executed resolve to the same parent and index.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using Jaldanex.Guide.Studio.Behavior;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;
using Jaldanex.Guide.Studio.Tools.DnD;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    [Export(typeof(IModelElementDropHandler))]
    internal class WidgetDropHandler : IModelElementDropHandler
    {
        private readonly IWidgetService _widgetService;

        [ImportingConstructor]
        public WidgetDropHandler(IWidgetService widgetService)
        {
            _widgetService = widgetService;
        }

        public bool CanHandleElement(ModelElementDropEventArgs args)
        {
            if (args.TargetElement is not IWidget)
            {
                return false;
            }
            
            if (args.DropData.GetModelElement() is not IWidget)
            {
                return false;
            }

            return true;
        }

        public bool CanDrop(ModelElementDropEventArgs args)
        {
            // Marked handled up front, so the event counts as handled even when the drop is
            // rejected below.
            args.Handled = true;

            var targetWidget = args.TargetElement as IWidget;

            var dataObject = args.DropData;
            if (dataObject.GetDragSource() != DragDropExtensions.DragSource.NavigationTree)
            {
                return false;
            }
            if (dataObject.GetModelElement() is not IWidget draggedWidget)
            {
                return false;
            }
            if (targetWidget == null || draggedWidget == null)
            {
                return false;
            }
            // Written back to the args so the caller sees the mode actually used, e.g. Into when
            // the target is a root widget.
            args.ActualDropOrder = GetActualOrderMode(args.DropOrder, targetWidget);
            (var newParent, var newIndex) = GetActualTarget(args.ActualDropOrder, draggedWidget, targetWidget);
            return _widgetService.CanMoveWidget(args.ProjectContext, draggedWidget, newParent, newIndex);
        }

        public Task<IModelElement?> Drop(ModelElementDropEventArgs args)
        {
            args.Handled = true;

            var draggedWidget = (IWidget?) args.DropData.GetModelElement();
            // Dropping a widget onto itself does nothing and yields no element.
            if (draggedWidget!.Equals(args.TargetElement))
            {
                return Task.FromResult<IModelElement?>(null);
            }

            var draggedWidgetParent = draggedWidget.Parent as IWidget;
            var targetWidget = args.TargetElement as IWidget;
            // A dragged widget without a widget parent is not moved.
            if (draggedWidgetParent == null || targetWidget == null)
            {
                return Task.FromResult<IModelElement?>(null);
            }

            var orderMode = GetActualOrderMode(args.DropOrder, targetWidget);
            (var newParent, var newIndex) = GetActualTarget(orderMode, draggedWidget, targetWidget);
            if (newParent == null)
            {
                return Task.FromResult<IModelElement?>(null);
            }

            // The move runs inside a model write session; the returned task resolves to the
            // dragged widget once the action task completes.
            return ModelAction.Execute(args.ProjectContext, (IWriteSession session) =>
            {
                _widgetService.MoveWidget(session, args.ProjectContext, draggedWidget!, newParent, newIndex);
            }).ContinueWith<IModelElement?>(t =>
            {
                t.GetAwaiter().GetResult();
                return draggedWidget;
            });
        }

        private OrderDropMode GetActualOrderMode(OrderDropMode requestedMode, IWidget targetWidget)
        {
            // A root widget has no widget parent to insert beside, so any drop on it becomes Into.
            if (targetWidget.IsRootWidget())
            {
                return OrderDropMode.Into;
            }
            
            return requestedMode;
        }

        private (IWidget parent, int index) GetActualTarget(OrderDropMode orderMode, IWidget movedWidget, IWidget target)
        {
            IWidget? newParent = null;
            switch (orderMode)
            {
                case OrderDropMode.Before:
                case OrderDropMode.After:
                    newParent = (IWidget?) target.Parent;
                    break;
                case OrderDropMode.Into:
                    newParent = target;
                    break;
                default:
                    throw new ArgumentException(nameof(orderMode));
            }
            // Children of the new parent as they are before the move, so the dragged widget may
            // still be among them.
            var children = newParent!.GetChildren();

            int newIndex = -1;
            switch (orderMode)
            {
                case OrderDropMode.Before:
                    newIndex = children.IndexOf(target);
                    break;
                case OrderDropMode.After:
                    newIndex = children.IndexOf(target) + 1;
                    break;
                case OrderDropMode.Into:
                    // Into appends at the end; if the widget is already a child of the target, the
                    // adjustment below turns Count into Count - 1.
                    newIndex = children.Count;
                    break;
            }

            //decrement new index if the child has been moved within its current parent to take into account that the moved
            //child is no longer at its old location and therefore all indices behind the old index were incremented by -1.
            if (object.Equals(movedWidget.Parent, newParent))
            {
                // E.g. with children [A, B, C, D] and A dropped after C, IndexOf(C) + 1 gives 3; A
                // sits at 0, so the index becomes 2, and removing A then inserting at 2 yields [B,
                // C, A, D]. Dropping D before B keeps index 1 because 3 is not below 1.
                var currentIndex = children.IndexOf(movedWidget);
                if (currentIndex < newIndex)
                {
                    newIndex--;
                }
            }

            return (newParent, newIndex);
        }
    }
}
