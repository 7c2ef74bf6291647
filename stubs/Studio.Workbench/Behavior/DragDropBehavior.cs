// Stand-in for the Studio editor (host program, not in this repository): drag and drop in the Studio's
// lists and trees. A view sets DragDropBehavior.StartDragCommand and DropCommand on a control; the
// behavior hands the view model the item under the mouse (the item of its item container) and the dragged data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Tools;

namespace Jaldanex.Guide.Studio.Behavior
{
    public class DragEventArgs : EventArgs
    {
        public DragEventArgs(object dragItem, DependencyObject source)
        {
            DragItem = dragItem;
            Source = source;
        }

        /// <summary>The view model of the item the drag starts on.</summary>
        public object DragItem { get; }

        public DependencyObject Source { get; }
    }

    public class DropEventArgs : EventArgs
    {
        public DropEventArgs(object dropItem, IDataObject data)
        {
            DropItem = dropItem;
            Data = data;
        }

        /// <summary>The view model of the item dropped onto.</summary>
        public object DropItem { get; }

        public IDataObject Data { get; }
    }

    public static class DropDataExtensions
    {
        /// <summary>The model parts the dropped data carries; none when it carries no model parts.</summary>
        public static IEnumerable<IModelPart> GetModelParts(this IDataObject data)
        {
            return data?.GetData(typeof(ModelPartList)) as ModelPartList ?? Enumerable.Empty<IModelPart>();
        }
    }

    public static class DragDropBehavior
    {
        public static readonly DependencyProperty StartDragCommandProperty = DependencyProperty.RegisterAttached(
            "StartDragCommand", typeof(ICommand), typeof(DragDropBehavior), new PropertyMetadata(null, OnStartDragCommandChanged));

        public static readonly DependencyProperty DropCommandProperty = DependencyProperty.RegisterAttached(
            "DropCommand", typeof(ICommand), typeof(DragDropBehavior), new PropertyMetadata(null, OnDropCommandChanged));

        private static readonly DependencyProperty DragStartProperty = DependencyProperty.RegisterAttached(
            "DragStart", typeof(Point?), typeof(DragDropBehavior));

        public static ICommand GetStartDragCommand(DependencyObject d) => (ICommand)d.GetValue(StartDragCommandProperty);

        public static void SetStartDragCommand(DependencyObject d, ICommand value) => d.SetValue(StartDragCommandProperty, value);

        public static ICommand GetDropCommand(DependencyObject d) => (ICommand)d.GetValue(DropCommandProperty);

        public static void SetDropCommand(DependencyObject d, ICommand value) => d.SetValue(DropCommandProperty, value);

        private static void OnStartDragCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= OnMouseDown;
            element.PreviewMouseMove -= OnMouseMove;
            if (e.NewValue != null)
            {
                element.PreviewMouseLeftButtonDown += OnMouseDown;
                element.PreviewMouseMove += OnMouseMove;
            }
        }

        private static void OnDropCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = e.NewValue != null;
            element.DragOver -= OnDragOver;
            element.Drop -= OnDrop;
            if (e.NewValue != null)
            {
                element.DragOver += OnDragOver;
                element.Drop += OnDrop;
            }
        }

        /// <summary>A drag starts on an item only: not on a scroll bar, a column splitter or a text box in an item.</summary>
        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Point? start = ItemAt(sender, e.OriginalSource) == null ? (Point?)null : e.GetPosition((IInputElement)sender);
            ((DependencyObject)sender).SetValue(DragStartProperty, start);
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            var start = (Point?)element.GetValue(DragStartProperty);
            if (e.LeftButton != MouseButtonState.Pressed || start == null)
            {
                return;
            }

            Vector moved = e.GetPosition(element) - start.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            element.SetValue(DragStartProperty, null);
            var args = new DragEventArgs(ItemAt(element, e.OriginalSource), element);
            ICommand command = GetStartDragCommand(element);
            if (command.CanExecute(args))
            {
                command.Execute(args);
            }
        }

        private static void OnDragOver(object sender, System.Windows.DragEventArgs e)
        {
            DropEventArgs args = CreateDropArgs(sender, e);
            e.Effects = GetDropCommand((DependencyObject)sender).CanExecute(args) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private static void OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            DropEventArgs args = CreateDropArgs(sender, e);
            ICommand command = GetDropCommand((DependencyObject)sender);
            if (command.CanExecute(args))
            {
                command.Execute(args);
            }

            e.Handled = true;
        }

        /// <summary>The drop onto the item under the mouse, before, after or into it by where on the item the mouse is.</summary>
        private static DropEventArgs CreateDropArgs(object sender, System.Windows.DragEventArgs e)
        {
            var target = e.OriginalSource as FrameworkElement;
            Tools.DnD.DropOrder order = target == null
                ? Tools.DnD.DropOrder.Into
                : OrderDropEventArgs.GetOrder(e.GetPosition(target).Y, target.ActualHeight);
            return new OrderDropEventArgs(ItemAt(sender, e.OriginalSource), e.Data, order);
        }

        /// <summary>
        /// The item of the item container under the mouse: a row, list or tree item of the control (a tree
        /// item's children included); null outside the items and in a text box of an item.
        /// </summary>
        private static object ItemAt(object control, object source)
        {
            for (var current = source as DependencyObject; current != null && current != control;
                 current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            {
                if (current is TextBoxBase)
                {
                    return null;
                }

                ItemsControl owner = ItemsControl.ItemsControlFromItemContainer(current);
                if (owner != null && (owner == control || owner is TreeViewItem))
                {
                    return owner.ItemContainerGenerator.ItemFromContainer(current);
                }
            }

            return null;
        }
    }
}
