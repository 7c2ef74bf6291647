/*
 * Turns normalized points into drawable coordinates for a WPF multi-binding whose four inputs are
 * the points, the available width, the available height and the stroke thickness. X is scaled by
 * the width and Y by the height minus the thickness, then shifted down by half the thickness so a
 * stroke on the top or bottom edge stays inside the area. For example, width 200, height 100 and
 * thickness 4 map (0.5, 1) to (100, 98). ConvertBack returns only UnsetValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.Converters
{
    public class PointCollectionNormalizedToRealPointsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Precondition.IsNotNull(values, nameof(values));
            // Each input must be present and typed as expected, otherwise an exception is thrown
            // instead of a fallback value being returned.
            if (values.Length != 4)
            {
                throw new ArgumentOutOfRangeException(nameof(values));
            }

            if (!( values[0] is IEnumerable<Point> normalizedPoints))
            {
                throw new ArgumentException(nameof(values));
            }

            if (!(values[1] is double))
            {
                throw new ArgumentException(nameof(values));
            }

            if (!(values[2] is double))
            {
                throw new ArgumentException(nameof(values));
            }

            if (!(values[3] is double))
            {
                throw new ArgumentException(nameof(values));
            }

            var thickness = (double)values[3];
            var width = (double)values[1];
            // Removing the thickness leaves room for the half-thickness offset added in
            // UnNormalize.
            var height = (double)values[2] - thickness;
            // The Select is lazy, and PointCollection enumerates it once when the collection is
            // built.
            var points = normalizedPoints.Select(point => UnNormalize(point, width, height, thickness));
            return new PointCollection(points);
        }

        private Point UnNormalize(Point point, double width, double heigth, double strokeThickness)
        {
            return new Point(point.X * width, point.Y * heigth + strokeThickness / 2);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
        }
    }
}
