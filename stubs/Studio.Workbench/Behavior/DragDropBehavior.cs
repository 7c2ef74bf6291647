// Stand-in for the Studio editor (host program, not in this repository): drag and drop in the Studio's
// lists and trees. A view sets DragDropBehavior.StartDragCommand and DropCommand on a control; the
// behavior hands the view model the item under the mouse (its DataContext) and the dragged data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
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

        private static void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((DependencyObject)sender).SetValue(DragStartProperty, e.GetPosition((IInputElement)sender));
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
            var args = new DragEventArgs(ItemAt(e.OriginalSource), element);
            ICommand command = GetStartDragCommand(element);
            if (command.CanExecute(args))
            {
                command.Execute(args);
            }
        }

        private static void OnDragOver(object sender, System.Windows.DragEventArgs e)
        {
            DropEventArgs args = CreateDropArgs(e);
            e.Effects = GetDropCommand((DependencyObject)sender).CanExecute(args) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private static void OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            DropEventArgs args = CreateDropArgs(e);
            ICommand command = GetDropCommand((DependencyObject)sender);
            if (command.CanExecute(args))
            {
                command.Execute(args);
            }

            e.Handled = true;
        }

        /// <summary>The drop onto the item under the mouse, before, after or into it by where on the item the mouse is.</summary>
        private static DropEventArgs CreateDropArgs(System.Windows.DragEventArgs e)
        {
            var target = e.OriginalSource as FrameworkElement;
            Tools.DnD.DropOrder order = target == null
                ? Tools.DnD.DropOrder.Into
                : OrderDropEventArgs.GetOrder(e.GetPosition(target).Y, target.ActualHeight);
            return new OrderDropEventArgs(ItemAt(e.OriginalSource), e.Data, order);
        }

        /// <summary>The DataContext of the element under the mouse.</summary>
        private static object ItemAt(object source)
        {
            for (var current = source as DependencyObject; current != null;
                 current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            {
                if (current is FrameworkElement element && element.DataContext != null)
                {
                    return element.DataContext;
                }
            }

            return null;
        }
    }
}
