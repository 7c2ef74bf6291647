/*
 * Returns −velocity · x, a straight line through the origin. Here x is used as given, without the
 * millisecond-to-second conversion.
 */
namespace Jaldanex.Guide.Studio.Animation.Model
{
    internal class LinearCurveFunction : ICurveFunction
    {
        private readonly double _velocity;
        public LinearCurveFunction(double velocity)
        {
            _velocity = velocity;
        }

        public double GetYValue(double x)
        {
            return (-_velocity * x);
        }
    }
}
