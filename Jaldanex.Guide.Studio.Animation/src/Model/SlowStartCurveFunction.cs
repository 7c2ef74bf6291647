/*
 * Eases from start to end with a slow start. Each of three interpolations starts from the start
 * value and aims at the previous result, giving start + (end − start) · t³ with t = x / duration.
 * The result is negated.
 */
namespace Jaldanex.Guide.Studio.Animation.Model
{
    internal class SlowStartCurveFunction : ICurveFunction
    {
        private readonly double _end;
        private readonly double _start;
        private readonly double _duration;

        public SlowStartCurveFunction(double start, double end, double duration)
        {
            _start = start;
            _end = end;
            _duration = duration;
        }

        private double GetInterpolatedY(double start, double end, double t)
        {
            var differenceStartToEnd = (end - start);
            var differenceStartToEndInPercent = differenceStartToEnd * t / _duration;
            return start + differenceStartToEndInPercent;
        }

        public double GetYValue(double x)
        {
            // With start 0, end 1, duration 100 and x 50, the steps give 0.5, 0.25 and 0.125, so
            // the result is −0.125.
            var interpolatedY0 = GetInterpolatedY(_start, _end, x);
            var interpolatedY1 = GetInterpolatedY(_start, interpolatedY0, x);
            var interpolatedY2 = GetInterpolatedY(_start, interpolatedY1, x);
            return -interpolatedY2;
        }
    }
}
