/*
 * Previews of the constant curves: the curve's value over its whole duration, a flat line.
 */
using Jaldanex.Guide.Studio.Animation.Model;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal abstract class ConstantNumericalCurvePreviewFactory : CurvePreviewFactory
    {
        protected ConstantNumericalCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        public override ICurvePreviewViewModel CreatePreview(IWidget curve)
        {
            return new CurvePreviewViewModel(curve, CreateFunction, Dispatcher);
        }

        private static ICurveFunction CreateFunction(IWidget curve, int duration)
        {
            double value = GetPlainValue<object>("value", curve);
            return new LinearInterpolationCurveFunction(value, value, duration);
        }
    }
}
