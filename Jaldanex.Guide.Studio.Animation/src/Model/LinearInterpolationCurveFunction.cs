/*
 * Interpolates linearly from start at x = 0 to end at x = duration and negates the result. For
 * example, start 10, end 20, duration 100 and x 25 give −12.5.
 */
namespace Jaldanex.Guide.Studio.Animation.Model
{
    internal class LinearInterpolationCurveFunction : ICurveFunction
    {
        private readonly double _start;
        private readonly double _end;
        private readonly double _duration;

        public LinearInterpolationCurveFunction(double start, double end, double duration)
        {
            _start = start;
            _end = end;
            _duration = duration;
        }

        public double GetYValue(double x)
        {
            return -(_start + ((_end - _start) * x / _duration));
        }
    }
}
