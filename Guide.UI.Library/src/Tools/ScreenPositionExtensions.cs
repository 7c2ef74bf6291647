/*
 * Gets the matrix that converts device pixels to device-independent units for the visual's
 * presentation source. It falls back to Identity when the visual has no source or composition
 * target.
 */
using System.Windows;
using System.Windows.Media;

namespace Jaldanex.Guide.Ui.Tools
{
    public static class ScreenPositionExtensions
    {
        public static Matrix GetTransformFromDevice(this Visual visual)
        {
            var presentationSource = PresentationSource.FromVisual(visual);
            var compositionTarget = presentationSource?.CompositionTarget;
            return compositionTarget == null ? Matrix.Identity : compositionTarget.TransformFromDevice;
        }
    }
}
