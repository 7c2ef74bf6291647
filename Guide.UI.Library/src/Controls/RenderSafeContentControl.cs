/*
 * A content control whose measure and arrange passes catch any exception from the content's layout
 * instead of letting it propagate.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class RenderSafeContentControl : ContentControl
    {
        protected override Size MeasureOverride(Size constraint)
        {
            try
            {
                return base.MeasureOverride(constraint);
            }
            catch(Exception)
            {
                // On failure, the control claims the whole available size.
                double width = LimitValue(constraint.Width);
                double height = LimitValue(constraint.Height);
                return new Size(width, height);
            }
        }

        private static double LimitValue(double constraint)
        {
            // A desired size cannot be infinite, so an unbounded dimension becomes 0. Example: a
            // constraint of (300, ∞) yields (300, 0).
            return double.IsPositiveInfinity(constraint) ? 0 : constraint;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            try
            {
                return base.ArrangeOverride(arrangeBounds);
            }
            catch(Exception)
            {
                // On failure, the control reports the bounds it was given as its final size.
                return arrangeBounds;
            }
        }
    }
}
