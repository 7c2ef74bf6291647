/*
 * Defers building an element's ContextMenu until the user first presses the right mouse button on
 * it. Setting MenuStyle subscribes a right-button preview handler. That handler creates a
 * ContextMenu with the stored style, but only if the element has none yet. Clearing the style
 * unsubscribes, and any change also restyles a menu that already exists.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.AttachedProperties
{
    public static class LazyContextMenu
    {
        public static readonly DependencyProperty MenuStyleProperty =
           DependencyProperty.RegisterAttached("MenuStyle", typeof(Style), typeof(LazyContextMenu), new PropertyMetadata(null, OnMenuStyleChanged));

        public static void SetMenuStyle(DependencyObject element, Style value)
        {
            element.SetValue(MenuStyleProperty, value);
        }

        public static Style GetMenuStyle(DependencyObject element)
        {
            return (Style)element.GetValue(MenuStyleProperty);
        }

        private static void OnMenuStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement targetElement))
            {
                return;
            }

            // Only the null-to-style and style-to-null transitions change the subscription.
            // Swapping one style for another keeps the single handler, so it is never added twice.
            if (e.OldValue == null &&
                e.NewValue != null)
            {
                WeakEventManager<FrameworkElement, MouseButtonEventArgs>.AddHandler(targetElement, "PreviewMouseRightButtonDown", OnRightMouseButtonDown);
            }
            else if (e.OldValue != null &&
                     e.NewValue == null)
            {
                WeakEventManager<FrameworkElement, MouseButtonEventArgs>.RemoveHandler(targetElement, "PreviewMouseRightButtonDown", OnRightMouseButtonDown);
            }

            // A menu that already exists follows the new style; when the style is cleared, the
            // menu stays but loses its style.
            if (targetElement.ContextMenu != null)
            {
                targetElement.ContextMenu.Style = e.NewValue as Style;
            }
        }

        private static void OnRightMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement element)
            {
                EnsureContextMenu(element);
            }
        }

        private static void EnsureContextMenu(FrameworkElement element)
        {
            // An existing menu is left as it is, whether it was created lazily or set elsewhere.
            if (element.ContextMenu != null)
            {
                return;
            }

            var contextMenuStyle = GetMenuStyle(element);
            if (contextMenuStyle == null)
            {
                return;
            }

            element.ContextMenu = new ContextMenu { Style = contextMenuStyle };
        }
    }
}
