// Stand-in for the Xceed WPF toolkit: searches up and down the visual tree by type.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Xceed.Wpf.Toolkit.Core.Utilities
{
    public static class VisualTreeHelperEx
    {
        // The nearest parent of type T, the element itself not included; null if there is none.
        public static T FindAncestorByType<T>(DependencyObject element) where T : DependencyObject
        {
            DependencyObject current = element == null ? null : GetParent(element);
            while (current != null && !(current is T))
            {
                current = GetParent(current);
            }
            return (T)current;
        }

        // The nearest descendant, searched level by level, whose type is the given one or, unless
        // specificTypeOnly is set, derives from it; null if there is none.
        public static Visual FindDescendantByType(Visual element, Type type, bool specificTypeOnly)
        {
            if (element == null || type == null)
            {
                return null;
            }
            var queue = new Queue<Visual>();
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                Visual current = queue.Dequeue();
                if (current != element
                    && (specificTypeOnly ? current.GetType() == type : type.IsInstanceOfType(current)))
                {
                    return current;
                }
                // A control whose template has not been applied yet has no visual children.
                (current as FrameworkElement)?.ApplyTemplate();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    if (VisualTreeHelper.GetChild(current, i) is Visual child)
                    {
                        queue.Enqueue(child);
                    }
                }
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
