/*
 * Computes −(acceleration · x² + velocity · x) with x converted from milliseconds to seconds. For
 * example, acceleration 2, velocity 1 and x 500 give s = (1 + 1) · 0.5 = 1, so the result is −1.
 */
namespace Jaldanex.Guide.Studio.Animation.Model
{
    internal class QuadraticCurveFunction : ICurveFunction
    {
        private readonly double _velocity;
        private readonly double _acceleration;

        public QuadraticCurveFunction(double acceleration, double velocity)
        {
            _acceleration = acceleration;
            _velocity = velocity;
        }

        public double GetYValue(double x)
        {
            //convert ms to s
            x /= 1000;
            var s = (_acceleration * x + _velocity) * x;
            return -1 * s;
        }
    }
}
