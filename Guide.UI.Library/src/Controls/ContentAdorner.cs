/*
 * Draws arbitrary content over an adorned element at an adjustable offset. The content sits in one
 * ContentPresenter that is the adorner's only visual child, and measure and arrange pass straight
 * through to it. Setting Left or Top asks the owning AdornerLayer to update, which queries
 * GetDesiredTransform again, and that method applies the offset as a translation ahead of the base
 * transform.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    public class ContentAdorner : Adorner
    {
        private readonly ContentPresenter _presenter;

        private double _left;
        private double _top;

        public ContentAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // Not hit-testable, so mouse input passes through the drawn content to the elements
            // beneath.
            this._presenter = new ContentPresenter { IsHitTestVisible = false };
            // Together with VisualChildrenCount and GetVisualChild, this makes the presenter part
            // of the visual tree so it is rendered.
            this.AddVisualChild(this._presenter);
        }

        public object Content
        {
            get => this._presenter.Content;
            set => this._presenter.Content = value;
        }

        public double Left
        {
            get => this._left;
            set
            {
                this._left = value;
                this.UpdatePosition();
            }
        }

        public double Top
        {
            get => this._top;
            set
            {
                this._top = value;
                this.UpdatePosition();
            }
        }

        private void UpdatePosition()
        {
            // Only acts once the adorner has been placed in a layer; before that the offset is
            // stored and used at the next transform query.
            if (this.Parent is AdornerLayer adorner)
                adorner.Update(this.AdornedElement);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            this._presenter.Measure(constraint);
            return this._presenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this._presenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            // The index is ignored because there is exactly one child.
            return this._presenter;
        }

        protected override int VisualChildrenCount => 1;

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            // The translation is added first, so the offset is applied in the adorned element's
            // own coordinates before the layer's transform maps them.
            result.Children.Add(new TranslateTransform(this.Left, this.Top));
            GeneralTransform baseTransform = base.GetDesiredTransform(transform);
            if (baseTransform != null)
            {
                result.Children.Add(baseTransform);
            }
            return result;
        }
    }
}
