/*
 * Contract for a curve that returns a y value for any x.
 */
namespace Jaldanex.Guide.Studio.Animation.Model {
    public interface ICurveFunction {
        double GetYValue(double x);
    }
}
