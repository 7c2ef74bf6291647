/*
 * Declares three attached properties that any DependencyObject can carry: a Style for dockable
 * menu item containers, a collection of dockable menu items, and an auto-hide flag that defaults
 * to false. The file only stores and returns these values. Its accessors are the static Get/Set
 * pairs that XAML uses to reach attached properties.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Controls;

namespace Jaldanex.Guide.Ui.AttachedProperties
{
    public static class DockingAttachedProperties
    {
        public static readonly DependencyProperty DockableMenuItemContainerStyleProperty =
            DependencyProperty.RegisterAttached("DockableMenuItemContainerStyle", typeof(Style), typeof(DockingAttachedProperties));

        public static void SetDockableMenuItemContainerStyle(DependencyObject element, Style value)
        {
            // A null element throws ArgumentNullException before the property system is touched;
            // the other accessors here do the same, except the auto-hide pair.
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(DockableMenuItemContainerStyleProperty, value);
        }

        public static Style GetDockableMenuItemContainerStyle(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (Style)element.GetValue(DockableMenuItemContainerStyleProperty);
        }

        /// <summary>
        /// Registered as IEnumerable with no default value, so it reads null until it is set.
        /// </summary>
        public static readonly DependencyProperty DockableMenuItemsProperty =
            DependencyProperty.RegisterAttached("DockableMenuItems", typeof(IEnumerable), typeof(DockingAttachedProperties));

        public static void SetDockableMenuItems(DependencyObject element, IEnumerable value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(DockableMenuItemsProperty, value);
        }

        public static IEnumerable GetDockableMenuItems(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (IEnumerable)element.GetValue(DockableMenuItemsProperty);
        }

        public static readonly DependencyProperty IsAutoHideEnabledProperty =
            DependencyProperty.RegisterAttached("IsAutoHideEnabled", typeof(bool), typeof(DockingAttachedProperties), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// There is no null check here, so a null element fails with NullReferenceException at
        /// GetValue.
        /// </summary>
        public static bool GetIsAutoHideEnabled(DependencyObject d)
        {
            return (bool)d.GetValue(IsAutoHideEnabledProperty);
        }

        public static void SetIsAutoHideEnabled(DependencyObject d, bool value)
        {
            d.SetValue(IsAutoHideEnabledProperty, value);
        }
    }
}
