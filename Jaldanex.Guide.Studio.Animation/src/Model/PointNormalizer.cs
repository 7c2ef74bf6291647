/*
 * Rescales a set of points into the unit square by mapping each axis's minimum to 0 and its
 * maximum to 1, keeping the relative shape. An axis with no spread maps to 0 for X and to 0.5 for
 * Y, which centres a flat curve vertically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.Model
{
    public static class PointNormalizer
    {
        public static IEnumerable<Point> NormalizePoints(ICollection<Point> points)
        {
            Precondition.IsNotNull(points, nameof(points));
            // Double.MinValue is the most negative finite double, so the maximums are also correct
            // for all-negative coordinates. An empty collection leaves these sentinels unused and
            // returns an empty list.
            var minX = Double.MaxValue;
            var minY = Double.MaxValue;
            var maxX = Double.MinValue;
            var maxY = Double.MinValue;
            foreach (var point in points)
            {
                maxX = Math.Max(point.X, maxX);
                minX = Math.Min(point.X, minX);
                maxY = Math.Max(point.Y, maxY);
                minY = Math.Min(point.Y, minY);
            }

            var differenceX = maxX - minX;
            var differenceY = maxY - minY;

            // ToList evaluates the mapping eagerly, so the result is computed once. For example,
            // (0, −10), (50, −30) and (100, −20) become (0, 1), (0.5, 0) and (1, 0.5).
            return points.Select(point => CreatePoint(point, minX, differenceX, minY, differenceY)).ToList();
        }

        private static Point CreatePoint(Point point,
            double minX,
            double differenceX,
            double minY,
            double differenceY)
        {
            var normalizedX = Math.Abs(differenceX) < double.Epsilon ? 0 : (point.X - minX) / differenceX;
            var normalizedY = Math.Abs(differenceY) < double.Epsilon ? .5 : (point.Y - minY) / differenceY;
            return new Point(normalizedX, normalizedY);
        }
    }
}
