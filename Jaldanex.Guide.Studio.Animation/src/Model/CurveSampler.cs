/*
 * Samples a curve function at evenly spaced x values from 0 to the duration, inclusive, producing
 * the points that are later normalized and drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.Model
{
    internal static class CurveSampler
    {
        public static IEnumerable<Point> SampleCurve(int sampleCount, int duration, ICurveFunction function)
        {
            Precondition.IsNotNull(function, nameof(function));
            if (sampleCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(sampleCount));
            }
            if (duration <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(duration));
            }

            // A single sample would make the divisor below zero, so only the start of the curve is
            // returned.
            if (sampleCount == 1)
            {
                return new[] { new Point(0, function.GetYValue(0)) };
            }

            // With 5 samples over 1000, the step is 250, giving x values of 0, 250, 500, 750 and
            // 1000. A count of 0 yields an empty sequence.
            var sampleDuration = duration / ((double)sampleCount - 1);
            // The sequence is lazy, so the function is called each time the result is enumerated.
            return Enumerable.Range(0, sampleCount).Select(input => CreatePoint(function, sampleDuration, input));
        }

        private static Point CreatePoint(ICurveFunction function, double sampleDuration, int input)
        {
            var x = sampleDuration * input;
            return new Point(x, function.GetYValue(x));
        }
    }
}
