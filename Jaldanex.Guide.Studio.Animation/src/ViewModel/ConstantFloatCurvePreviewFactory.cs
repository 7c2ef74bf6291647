/*
 * A MEF-exported curve preview factory that inherits all of its behavior from
 * `ConstantNumericalCurvePreviewFactory` and supplies only its own `CurveType` string.
 */
namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    using System.ComponentModel.Composition;
    using Jaldanex.Guide.Utilities;

    [Export(typeof(ICurvePreviewFactory))]
    internal class ConstantFloatCurvePreviewFactory : ConstantNumericalCurvePreviewFactory
    {
        [ImportingConstructor]
        public ConstantFloatCurvePreviewFactory(IDispatcher dispatcher)
            : base(dispatcher)
        {
        }

        protected override string CurveType
        {
            get
            {
                return "GtfConstCurveFloat";
            }
        }
    }
}
