// Stand-in for the Studio editor (host program, not in this repository): triggers by which a view model
// asks its view to focus an element or to start editing a cell. The view attaches a trigger to a control
// with the attached property FocusTrigger.Trigger, or hands a CellEditTrigger to a StudioDataGrid.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Jaldanex.Guide.Studio.Mvvm
{
    public interface IFocusable
    {
        FocusTrigger FocusTrigger { get; }
    }

    public class FocusTrigger
    {
        public static readonly DependencyProperty TriggerProperty = DependencyProperty.RegisterAttached(
            "Trigger", typeof(FocusTrigger), typeof(FocusTrigger), new PropertyMetadata(null, OnTriggerChanged));

        private static readonly DependencyProperty HandlerProperty = DependencyProperty.RegisterAttached(
            "Handler", typeof(EventHandler), typeof(FocusTrigger));

        public event EventHandler FocusRequested;

        public void RequestFocus()
        {
            FocusRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Asks for the focus; the parameter (the element to focus, or null for the trigger's own) is not used.</summary>
        public void RequestFocus(object parameter) => RequestFocus();

        public static FocusTrigger GetTrigger(DependencyObject element) => (FocusTrigger)element.GetValue(TriggerProperty);

        public static void SetTrigger(DependencyObject element, FocusTrigger value) => element.SetValue(TriggerProperty, value);

        private static void OnTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var handler = (EventHandler)d.GetValue(HandlerProperty);
            if (handler == null)
            {
                var element = (UIElement)d;
                handler = (sender, args) => element.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                {
                    element.Focus();
                    Keyboard.Focus(element);
                }));
                d.SetValue(HandlerProperty, handler);
            }

            if (e.OldValue is FocusTrigger oldTrigger)
            {
                oldTrigger.FocusRequested -= handler;
            }

            if (e.NewValue is FocusTrigger newTrigger)
            {
                newTrigger.FocusRequested += handler;
            }
        }
    }

    /// <summary>A view model whose view has cells it may ask to edit.</summary>
    public interface IRequestCellEdit
    {
        CellEditTrigger CellEditTrigger { get; }
    }

    public class CellEditRequestEventArgs : EventArgs
    {
        public CellEditRequestEventArgs(object item, int columnIndex)
        {
            Item = item;
            ColumnIndex = columnIndex;
        }

        public object Item { get; }

        public int ColumnIndex { get; }
    }

    public class CellEditTrigger
    {
        public CellEditTrigger(IRequestCellEdit owner)
        {
            Owner = owner;
        }

        public IRequestCellEdit Owner { get; }

        public event EventHandler<CellEditRequestEventArgs> CellEditRequested;

        /// <summary>Asks the view to edit the item's cell in that column.</summary>
        public void RequestCellEdit(object item, int columnIndex)
        {
            CellEditRequested?.Invoke(this, new CellEditRequestEventArgs(item, columnIndex));
        }
    }
}
