using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Jaldanex.Guide.Ui.Converters
{
    /// <summary>
    /// Converts the incoming DependencyObject into true if there is an ancestor of the specified instance type else it converts into false.
    /// A DependencyObject is assignable to an instance of the specified type, if casting that DependencyObject the specified type works.
    /// </summary>
    public class HasAncestorConverter : IValueConverter
    {
        #region IValueConverter implementation

        /// <summary>
        /// Converts the incoming DependencyObject into true if there is an ancestor of the specified instance type else it converts into false.
        /// </summary>
        /// <param name="value">Instance of type DependencyObject the search for an ancestor is requested.</param>
        /// <param name="targetType">Target of the binding where the return value will be set.</param>
        /// <param name="parameter">The instance type used to search for an ancestor of this type.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>True if a parent of the given type could be found; otherwise false.</returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            if (!(value is DependencyObject))
            {
                throw new ArgumentException("value should be of type DependencyObject", "value");
            }

            if (!(parameter is Type))
            {
                throw new ArgumentException("parameter should be of type Type", "parameter");
            }
            var parentType = (Type) parameter;

            var dependencyObject = (DependencyObject) value;
            var ancestorFound = FindParent(dependencyObject, parentType) != null;

            return ancestorFound;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <returns>Returns <see cref="DependencyProperty.UnsetValue"/>.</returns>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion

        /// <summary>
        /// Iterates the visual and logical tree depth first.
        /// </summary>
        /// <param name="child">Object where the parent will be searched.</param>
        /// <param name="parentType">Searched type of the parent.</param>
        /// <returns>The found parent DependencyObject (if nothing found: NULL!)</returns>
        private static object FindParent(DependencyObject child, Type parentType)
        {
            return FindParent(child, parentType, new HashSet<DependencyObject>());
        }

        /// <summary>
        /// Iterates the visual and logical tree depth first.
        /// </summary>
        /// <param name="child">Object where the parent will be searched.</param>
        /// <param name="parentType">Searched type of the parent.</param>
        /// <param name="visitedObjects">A collection of dependency objects that have already been visited and should no be visited once again.</param>
        /// <returns>The found parent DependencyObject (if nothing found: NULL!)</returns>
        private static object FindParent(DependencyObject child, Type parentType, ICollection<DependencyObject> visitedObjects)
        {
            visitedObjects.Add(child);

            var logicalParent = LogicalTreeHelper.GetParent(child);
            if (IsMatch(logicalParent, parentType))
            {
                return logicalParent;
            }

            var visualParent = child is Visual || child is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(child) : null;
            if (IsMatch(visualParent, parentType))
            {
                return visualParent;
            }

            if (visualParent != null && !visitedObjects.Contains(visualParent))
            {
                // pass visual parent
                var parent = FindParent(visualParent, parentType, visitedObjects);
                if (parent != null)
                {
                    return parent;
                }
            }

            if (logicalParent != null && !visitedObjects.Contains(logicalParent))
            {
                // pass logical parent
                var parent = FindParent(logicalParent, parentType, visitedObjects);
                if (parent != null)
                {
                    return parent;
                }
            }

            return null;
        }

        private static bool IsMatch(DependencyObject parent, Type parentType)
        {
            return parent != null && parentType.IsInstanceOfType(parent);
        }
    }
}
