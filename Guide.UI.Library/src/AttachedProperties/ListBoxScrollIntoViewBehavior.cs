/*
 * Lets a ListBoxItem scroll itself into view when it becomes selected. Setting the attached flag
 * to true subscribes to the item's Selected event, and an item that is already selected is brought
 * into view at once. Setting the flag to false unsubscribes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jaldanex.Guide.Ui.AttachedProperties
{
    public static class ListBoxScrollIntoViewBehavior
    {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected", typeof(bool), typeof(ListBoxScrollIntoViewBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        public static bool GetIsBroughtIntoViewWhenSelected(ListBoxItem listBoxItem)
        {
            return (bool)listBoxItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(ListBoxItem listBoxItem, bool value)
        {
            listBoxItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            if (!(depObj is ListBoxItem item))
            {
                return;
            }

            if (!(e.NewValue is bool))
            {
                return;
            }

            // The property callback runs only when the value actually changes, so setting true
            // twice subscribes once.
            if ((bool)e.NewValue)
            {
                item.Selected += OnListBoxItemSelected;

                // Covers an item that was selected before the flag was set, since no Selected
                // event will come for it.
                if (item.IsSelected)
                {
                    item.BringIntoView();
                }
            }
            else
            {
                item.Selected -= OnListBoxItemSelected;
            }
        }

        private static void OnListBoxItemSelected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles, so this skips events that nested items raise and that reach this
            // item only through routing.
            if (sender != e.OriginalSource)
            {
                return;
            }

            if (e.OriginalSource is ListBoxItem item &&
               item.IsSelected)
            {
                item.BringIntoView();
            }
        }
    }
}
