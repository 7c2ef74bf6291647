/*
 * Previews of the curves the curve model draws beside the constant ones: each factory reads the curve's
 * parameters and builds the curve function the preview samples.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Animation.Model;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// Base for previews built from a curve function. CreatePreview hands the CreateFunction method
    /// to a CurvePreviewViewModel. That view model calls it with the curve and its duration,
    /// clamped to at least 1, each time it samples: once when it is built and again after each
    /// property change of the curve.
    /// </summary>
    internal abstract class FunctionCurvePreviewFactory : CurvePreviewFactory
    {
        protected FunctionCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        public override ICurvePreviewViewModel CreatePreview(IWidget curve)
        {
            // CreateFunction is passed as a delegate rather than called here, so a subclass reads
            // the curve's parameters again at every resample and edits show up in the preview.
            return new CurvePreviewViewModel(curve, CreateFunction, Dispatcher);
        }

        protected abstract ICurveFunction CreateFunction(IWidget curve, int duration);

        /// <summary>
        /// Reads one named parameter of the curve as a double through the inherited GetPlainValue;
        /// note that the property name comes before the curve in that call.
        /// </summary>
        protected static double Get(IWidget curve, string propertyName)
        {
            return GetPlainValue<object>(propertyName, curve);
        }
    }

    /// <summary>
    /// This factory and each one below are exported to MEF as ICurvePreviewFactory and built
    /// through the importing constructor that receives the dispatcher.
    /// </summary>
    [Export(typeof(ICurvePreviewFactory))]
    internal class LinearCurvePreviewFactory : FunctionCurvePreviewFactory
    {
        [ImportingConstructor]
        public LinearCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        protected override string CurveType => "GtfLinearCurveFloat";

        /// <summary>
        /// Only velocity feeds the function; duration is not passed in, so the shape does not
        /// depend on the curve's length.
        /// </summary>
        protected override ICurveFunction CreateFunction(IWidget curve, int duration) => new LinearCurveFunction(Get(curve, "velocity"));
    }

    [Export(typeof(ICurvePreviewFactory))]
    internal class LinearInterpolationCurvePreviewFactory : FunctionCurvePreviewFactory
    {
        [ImportingConstructor]
        public LinearInterpolationCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        protected override string CurveType => "GtfLinearInterpolationCurveFloat";

        /// <summary>
        /// Reads start and end and passes the duration along; the constant factory builds this same
        /// function type with one value at both ends.
        /// </summary>
        protected override ICurveFunction CreateFunction(IWidget curve, int duration) =>
            new LinearInterpolationCurveFunction(Get(curve, "start"), Get(curve, "end"), duration);
    }

    [Export(typeof(ICurvePreviewFactory))]
    internal class QuadraticCurvePreviewFactory : FunctionCurvePreviewFactory
    {
        [ImportingConstructor]
        public QuadraticCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        protected override string CurveType => "GtfQuadraticCurveFloat";

        /// <summary>
        /// Acceleration and velocity are the only inputs; duration is not used.
        /// </summary>
        protected override ICurveFunction CreateFunction(IWidget curve, int duration) =>
            new QuadraticCurveFunction(Get(curve, "acceleration"), Get(curve, "velocity"));
    }

    [Export(typeof(ICurvePreviewFactory))]
    internal class SinusCurvePreviewFactory : FunctionCurvePreviewFactory
    {
        [ImportingConstructor]
        public SinusCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        protected override string CurveType => "GtfSinusCurveFloat";

        /// <summary>
        /// Frequency and phase are the only inputs; duration is not used.
        /// </summary>
        protected override ICurveFunction CreateFunction(IWidget curve, int duration) =>
            new SinusCurveFunction(Get(curve, "frequency"), Get(curve, "phase"));
    }

    [Export(typeof(ICurvePreviewFactory))]
    internal class FastStartCurvePreviewFactory : FunctionCurvePreviewFactory
    {
        [ImportingConstructor]
        public FastStartCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        protected override string CurveType => "GtfFastStartCurveFloat";

        /// <summary>
        /// Takes the same inputs as linear interpolation: start, end and duration.
        /// </summary>
        protected override ICurveFunction CreateFunction(IWidget curve, int duration) =>
            new FastStartCurveFunction(Get(curve, "start"), Get(curve, "end"), duration);
    }

    [Export(typeof(ICurvePreviewFactory))]
    internal class SlowStartCurvePreviewFactory : FunctionCurvePreviewFactory
    {
        [ImportingConstructor]
        public SlowStartCurvePreviewFactory(IDispatcher dispatcher) : base(dispatcher)
        {
        }

        protected override string CurveType => "GtfSlowStartCurveFloat";

        /// <summary>
        /// Takes the same inputs as linear interpolation: start, end and duration.
        /// </summary>
        protected override ICurveFunction CreateFunction(IWidget curve, int duration) =>
            new SlowStartCurveFunction(Get(curve, "start"), Get(curve, "end"), duration);
    }
}
