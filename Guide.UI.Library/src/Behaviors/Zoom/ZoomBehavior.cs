/*
 * Exposes the zoom-in, zoom-out and reset routed commands on whatever element the behavior is
 * attached to, and forwards them to the IZoomable held in the Zoomable property. The three command
 * bindings are built once, added to the element's CommandBindings on setup and removed on cleanup.
 * Each can-execute handler gates its execute handler, which is why the execute handlers read
 * Zoomable without a null check.
 */
using System.Windows;
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Behaviors.Zoom
{
    public class ZoomBehavior : SafeBehavior<FrameworkElement>
    {
        public static readonly DependencyProperty ZoomableProperty =
            DependencyProperty.Register(nameof(Zoomable), typeof(IZoomable), typeof(ZoomBehavior));

        public IZoomable Zoomable
        {
            get { return (IZoomable)this.GetValue(ZoomableProperty); }
            set { this.SetValue(ZoomableProperty, value); }
        }

        /// <summary>
        /// Kept as fields so that cleanup removes the same binding instances that setup added.
        /// </summary>
        private readonly CommandBinding _zoomIn;
        private readonly CommandBinding _zoomOut;
        private readonly CommandBinding _zoom100;

        public ZoomBehavior()
        {
            this._zoomIn = new CommandBinding(ZoomApplicationCommands.ZoomIn, this.OnZoomIn, this.CanZoomIn);
            this._zoomOut = new CommandBinding(ZoomApplicationCommands.ZoomOut, this.OnZoomOut, this.CanZoomOut);
            this._zoom100 = new CommandBinding(ZoomApplicationCommands.ZoomReset, this.OnZoom100, this.CanZoom100);
        }

        protected override void OnSetUp()
        {
            base.OnSetUp();
            this.AssociatedObject.CommandBindings.Add(this._zoomIn);
            this.AssociatedObject.CommandBindings.Add(this._zoomOut);
            this.AssociatedObject.CommandBindings.Add(this._zoom100);
        }

        protected override void OnCleanUp()
        {
            this.AssociatedObject.CommandBindings.Remove(this._zoomIn);
            this.AssociatedObject.CommandBindings.Remove(this._zoomOut);
            this.AssociatedObject.CommandBindings.Remove(this._zoom100);
            base.OnCleanUp();
        }

        private void CanZoomIn(object sender, CanExecuteRoutedEventArgs args)
        {
            // Reports false when no IZoomable is set, which keeps OnZoomIn from running against a
            // null Zoomable.
            args.CanExecute = this.Zoomable?.CanZoomIn() ?? false;
        }

        private void OnZoomIn(object sender, ExecutedRoutedEventArgs args)
        {
            var zoomable = this.Zoomable;
            zoomable.ZoomIn(zoomable.ZoomStepSize);
            // Marks the command handled so it stops routing to bindings on ancestor elements.
            args.Handled = true;
        }

        private void CanZoomOut(object sender, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = this.Zoomable?.CanZoomOut() ?? false;
        }

        private void OnZoomOut(object sender, ExecutedRoutedEventArgs args)
        {
            var zoomable = this.Zoomable;
            zoomable.ZoomOut(zoomable.ZoomStepSize);
            args.Handled = true;
        }

        private void CanZoom100(object sender, CanExecuteRoutedEventArgs args)
        {
            // Reset needs no limit check, only a target to act on.
            args.CanExecute = this.Zoomable != null;
        }

        private void OnZoom100(object sender, ExecutedRoutedEventArgs args)
        {
            // The reset level is always 1, whatever the current step size.
            this.Zoomable.ZoomLevel = 1;
            args.Handled = true;
        }
    }
}
