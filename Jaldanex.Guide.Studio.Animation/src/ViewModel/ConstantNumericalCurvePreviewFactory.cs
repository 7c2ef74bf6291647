/*
 * Previews of the constant curves: the curve's value over its whole duration, a flat line.
 */
using Jaldanex.Guide.Studio.Animation.Model;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal abstract class ConstantNumericalCurvePreviewFactory : FunctionCurvePreviewFactory
    {
        protected ConstantNumericalCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override ICurveFunction CreateFunction(IWidget curve, int duration)
        {
            double value = Get(curve, "value");
            return new LinearInterpolationCurveFunction(value, value, duration);
        }
    }
}
