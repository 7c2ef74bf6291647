/*
 * The preview of a curve no preview factory handles: it shows that there is no preview.
 */
using Jaldanex.Guide.Studio.AnimationEditor;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class DefaultCurvePreviewViewModel : Ui.Mvvm.ViewModel, ICurvePreviewViewModel
    {
        public DefaultCurvePreviewViewModel(IWidget curve)
        {
            Curve = curve;
        }

        public IWidget Curve { get; }

        public string Message => Resources.AnimationEditor_Preview_NoPreview;

        public ICurvePreviewViewModel CreateFrozenCopy()
        {
            return new DefaultCurvePreviewViewModel(Curve) { Parent = Parent };
        }

        public void Dispose()
        {
        }
    }
}
