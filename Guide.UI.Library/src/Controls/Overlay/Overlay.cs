/*
 * Hosts overlay content inside the nearest OverlayCanvas ancestor and keeps it placed by handing
 * layout and resizing to a strategy chosen from the content's OverlayMode. On Loaded it finds the
 * canvas, subscribes to its SizeChanged and recalculates bounds, and Unloaded reverses this.
 * Bounds are also recalculated when the template is applied, when the template's presenter loads
 * and when PlacementTarget changes. Every update and every Resize call goes through ApplyStrategy,
 * and the Get*Bounds methods give strategies the content, anchor and canvas in canvas coordinates.
 */
namespace Jaldanex.Guide.Ui.Controls.Overlay
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>   An overlay alerting other controls about available space to overlay content including
    ///             this overlay's decorations. </summary>
    [TemplatePart( Name = OVERLAY_CONTENT_PRESENTER_PART )]
    public class Overlay : ContentControl
    {
        /// <summary>
        /// OnApplyTemplate throws when the template has no ContentPresenter under this name, and
        /// GetOverlayContent reads the content from it.
        /// </summary>
        private const string OVERLAY_CONTENT_PRESENTER_PART = "OverlayContentPresenter";

        /// <summary>
        /// A change to a property registered with these flags invalidates this control's measure,
        /// arrange and render, and its parent's measure and arrange.
        /// </summary>
        private const FrameworkPropertyMetadataOptions PROPERTY_OPTIONS = FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsRender;

        public static readonly DependencyProperty PlacementTargetProperty;
        /// <summary>
        /// Registered as attached so it can be set on content elements; ApplyStrategy reads it from
        /// the content and copies it onto the overlay. The default is Dialog, so content that never
        /// sets it gets DialogOverlayStrategy.
        /// </summary>
        public static readonly DependencyProperty OverlayModeProperty;
        /// <summary>
        /// Set on Loaded and cleared on Unloaded; while it is null, ApplyStrategy does nothing, so
        /// neither bounds updates nor resizing have any effect.
        /// </summary>
        public static readonly DependencyProperty OverlayCanvasProperty;

        private ContentPresenter _contentPresenter;
        /// <summary>
        /// True between Loaded and Unloaded; while false, OnOverlayCanvasChanged leaves SizeChanged
        /// subscriptions untouched.
        /// </summary>
        private bool _loaded;

        static Overlay()
        {
            PlacementTargetProperty = DependencyProperty.Register("PlacementTarget", typeof(UIElement), typeof(Overlay), new FrameworkPropertyMetadata(null, PROPERTY_OPTIONS, OnPlacementTargetChanged));
            OverlayModeProperty = DependencyProperty.RegisterAttached("OverlayMode", typeof(OverlayMode), typeof(Overlay), new FrameworkPropertyMetadata(OverlayMode.Dialog, FrameworkPropertyMetadataOptions.None));
            OverlayCanvasProperty = DependencyProperty.Register("OverlayCanvas", typeof(OverlayCanvas), typeof(Overlay), new FrameworkPropertyMetadata(null, PROPERTY_OPTIONS, OnOverlayCanvasChanged));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Overlay), new FrameworkPropertyMetadata(typeof(Overlay)));
        }

        public Overlay()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private static void OnPlacementTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var overlay = (Overlay)d;
            overlay.OnPlacementTargetChanged();
        }

        public UIElement PlacementTarget
        {
            get { return (UIElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        public static OverlayMode GetOverlayMode(DependencyObject d)
        {
            return (OverlayMode)d.GetValue(OverlayModeProperty);
        }

        public static void SetOverlayMode(DependencyObject d, OverlayMode value)
        {
            d.SetValue(OverlayModeProperty, value);
        }

        private static void OnOverlayCanvasChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var overlay = (Overlay)d;
            var oldValue = (OverlayCanvas)e.OldValue;
            var newValue = (OverlayCanvas)e.NewValue;
            overlay.OnOverlayCanvasChanged(oldValue, newValue);
        }

        private OverlayCanvas OverlayCanvas
        {
            get { return (OverlayCanvas)GetValue(OverlayCanvasProperty); }
            set { SetValue(OverlayCanvasProperty, value); }
        }

        /// <summary>
        /// Moves the SizeChanged subscription from the old canvas to the new one; a null side is
        /// skipped by the helpers.
        /// </summary>
        private void OnOverlayCanvasChanged(OverlayCanvas oldValue, OverlayCanvas newValue)
        {
            if (!_loaded)
            {
                return;
            }

            DeregisterOverlayCanvasEvents(oldValue);
            RegisterOverlayCanvasEvents(newValue);
        }

        private void OnPlacementTargetChanged()
        {
            UpdateBounds();
        }

        private void OnOverlayCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateBounds();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;

            // Walks up the visual tree from this overlay; if the lookup yields null, every later
            // update becomes a no-op in ApplyStrategy.
            OverlayCanvas = Xceed.Wpf.Toolkit.Core.Utilities.VisualTreeHelperEx.FindAncestorByType<OverlayCanvas>(this);
            RegisterOverlayCanvasEvents(OverlayCanvas);

            UpdateBounds();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches from the canvas before the reference is cleared, so a canvas that outlives
            // this overlay no longer calls back into it.
            DeregisterOverlayCanvasEvents(OverlayCanvas);
            OverlayCanvas = null;
            _loaded = false;
        }

        private void RegisterOverlayCanvasEvents(OverlayCanvas canvas)
        {
            if (canvas == null)
            {
                return;
            }

            canvas.SizeChanged += OnOverlayCanvasSizeChanged;
        }

        private void DeregisterOverlayCanvasEvents(OverlayCanvas canvas)
        {
            if (canvas == null)
            {
                return;
            }

            canvas.SizeChanged -= OnOverlayCanvasSizeChanged;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _contentPresenter = GetTemplateChild(OVERLAY_CONTENT_PRESENTER_PART) as ContentPresenter;

            if (_contentPresenter == null)
            {
                throw new Exception(string.Format("Overlay must have UI child named {0}", OVERLAY_CONTENT_PRESENTER_PART));
            }

            // Until the presenter has loaded, its content may not be generated, so bounds are
            // recomputed on its Loaded event; the handler removes itself and runs once per
            // subscription.
            if (!_contentPresenter.IsLoaded)
            {
                _contentPresenter.Loaded += OnContentPresenterLoaded;
            }

            UpdateBounds();
        }

        private void OnContentPresenterLoaded(object sender, RoutedEventArgs e)
        {
            _contentPresenter.Loaded -= OnContentPresenterLoaded;
            UpdateBounds();
        }

        /// <summary>
        /// Prefers the presenter's Content when it is a FrameworkElement, otherwise its first
        /// visual child, such as the root a data template generated; null before the template is
        /// applied or when neither exists.
        /// </summary>
        private FrameworkElement GetOverlayContent()
        {
            if (_contentPresenter == null)
            {
                return null;
            }

            if (_contentPresenter.Content is FrameworkElement content)
            {
                return content;
            }

            if (VisualTreeHelper.GetChildrenCount(_contentPresenter) > 0)
            {
                return VisualTreeHelper.GetChild(_contentPresenter, 0) as FrameworkElement;
            }

            return null;
        }

        /// <summary>   Resize the overlay by a fixed amount in a given direction. </summary>
        /// <param name="mode">     The mode. </param>
        /// <param name="delta">    The delta. </param>
        public void Resize(ResizeMode mode, double delta)
        {
            // The strategy for the content's mode decides what the delta means;
            // OverlayStrategyBase ignores modes that have no registered handler.
            ApplyStrategy((strategy, content) => Resize(strategy, mode, delta, content));
        }

        private void Resize(IOverlayStrategy strategy, ResizeMode mode, double delta, FrameworkElement content)
        {
            strategy.Resize(mode, delta, this, content);
        }

        private void UpdateBounds()
        {
            ApplyStrategy(UpdateBounds);
        }

        private void UpdateBounds(IOverlayStrategy strategy, FrameworkElement content)
        {
            strategy.UpdateBounds(this, content);
        }

        /// <summary>
        /// Does nothing without a canvas or content; otherwise it copies the content's mode onto
        /// the overlay and passes both to that mode's strategy. A mode the factory does not map,
        /// such as Popup, makes it throw ArgumentException.
        /// </summary>
        private void ApplyStrategy(Action<IOverlayStrategy, FrameworkElement> strategyAction)
        {
            if (OverlayCanvas == null)
            {
                return;
            }

            var content = GetOverlayContent();

            if (content == null)
            {
                return;
            }

            UpdateOverlayModeFromContent(content);

            var strategy = GetOverlayStrategy(content);

            strategyAction(strategy, content);
        }

        private void UpdateOverlayModeFromContent(FrameworkElement content)
        {
            var mode = GetOverlayMode(content);
            SetOverlayMode(this, mode);
        }

        private IOverlayStrategy GetOverlayStrategy(FrameworkElement content)
        {
            var mode = GetOverlayMode(content);
            var strategy = OverlayStrategyFactory.CreateStrategy(mode);
            return strategy;
        }

        /// <summary>
        /// Reports the bounds of the content element, not of the Overlay control itself, in canvas
        /// coordinates.
        /// </summary>
        public Rect GetOverlayBounds()
        {
            var firstChild = GetOverlayContent();

            return GetElementBounds(OverlayCanvas, firstChild);
        }

        public Rect GetAnchorBounds()
        {
            return GetElementBounds(OverlayCanvas, PlacementTarget);
        }

        /// <summary>
        /// Transforming the canvas to itself is the identity, so the result is Rect(0, 0, width,
        /// height), which is why strategies treat 0 as the canvas edge.
        /// </summary>
        public Rect GetCanvasBounds()
        {
            return GetElementBounds(OverlayCanvas, OverlayCanvas);
        }

        /// <summary>
        /// Maps the element's RenderSize rectangle into window coordinates; a 100 by 20 anchor at
        /// offset (300, 40) yields Rect(300, 40, 100, 20). It returns Rect.Empty when either
        /// argument is null or no transform exists.
        /// </summary>
        private Rect GetElementBounds(Visual window, UIElement control)
        {
            if (window == null || control == null)
            {
                return Rect.Empty;
            }

            try
            {
                var transformer = control.TransformToVisual(window);
                return transformer.TransformBounds(new Rect(control.RenderSize));
            }
            catch (InvalidOperationException)
            {
                // the control is not a part of the visual tree of the canvas
                return Rect.Empty;
            }
        }

        /// <summary>   Values that represent ResizeMode. </summary>
        public enum ResizeMode
        {
            /// <summary>   An enum constant representing the left option. </summary>
            Left,

            /// <summary>   An enum constant representing the right option. </summary>
            Right,

            /// <summary>   An enum constant representing the top option. </summary>
            Top,

            /// <summary>   An enum constant representing the bottom option. </summary>
            Bottom
        }
    }
}
