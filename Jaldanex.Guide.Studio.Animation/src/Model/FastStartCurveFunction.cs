/*
 * Eases from start to end with a fast start. Three linear interpolations toward the end, each
 * starting from the previous result, give end − (end − start)(1 − t)³ with t = x / duration. Like
 * the other curve functions, it returns the negated value.
 */
namespace Jaldanex.Guide.Studio.Animation.Model
{
    internal class FastStartCurveFunction : ICurveFunction
    {
        private readonly double _end;
        private readonly double _start;
        private readonly double _duration;

        public FastStartCurveFunction(double start, double end, double duration)
        {
            _start = start;
            _end = end;
            _duration = duration;
        }

        public double GetYValue(double x)
        {
            // With start 0, end 1, duration 100 and x 50, the three steps give 0.5, 0.75 and
            // 0.875, so the result is −0.875.
            var interpolation0 = GetInterpolation(_start, _end, x);
            var interpolation1 = GetInterpolation(interpolation0, _end, x);
            var interpolation2 = GetInterpolation(interpolation1, _end, x);
            return -interpolation2;
        }

        private double GetInterpolation(double start, double end, double x)
        {
            var differenceStartToEnd = (end - start);
            var differenceStartToEndInPercent = differenceStartToEnd * x / _duration;
            return start + differenceStartToEndInPercent;
        }
    }
}
