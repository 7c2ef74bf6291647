/*
 * The time bar of a curve in the animation editor: the curve's delay as an offset and its duration as a bar
 * (PixelsPerMillisecond to the pixel). Dragging the bar's left edge changes the delay, its right edge the
 * duration; the commands run in the order StartResizeCommand, ResizeCommand (on every move),
 * EndResizeCommand. The bar shows the curve preview (the Content) inside.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Jaldanex.Guide.Studio.Animation.AnimationEditorCommon.Controls
{
    public class CurveTimelineBar : ContentControl
    {
        /// <summary>
        /// Delay is in the time unit that PixelsPerMillisecond turns into pixels. AffectsArrange
        /// re-runs ArrangeOverride whenever it changes, and the two-way default lets a drag write
        /// the new value back to the bound source.
        /// </summary>
        public static readonly DependencyProperty DelayProperty = DependencyProperty.Register(nameof(Delay), typeof(double), typeof(CurveTimelineBar),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(nameof(Duration), typeof(double), typeof(CurveTimelineBar),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// The default of 0.1 gives 10 ms per pixel. For example, Delay 500 and Duration 1000 put
        /// the bar at left 50 with a width of 100 px.
        /// </summary>
        public static readonly DependencyProperty PixelsPerMillisecondProperty = DependencyProperty.Register(nameof(PixelsPerMillisecond), typeof(double),
            typeof(CurveTimelineBar), new FrameworkPropertyMetadata(0.1, FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty StartResizeCommandProperty = DependencyProperty.Register(nameof(StartResizeCommand), typeof(ICommand), typeof(CurveTimelineBar));

        public static readonly DependencyProperty ResizeCommandProperty = DependencyProperty.Register(nameof(ResizeCommand), typeof(ICommand), typeof(CurveTimelineBar));

        public static readonly DependencyProperty EndResizeCommandProperty = DependencyProperty.Register(nameof(EndResizeCommand), typeof(ICommand), typeof(CurveTimelineBar));

        /// <summary>
        /// ArrangeOverride places the bar and both thumbs on _canvas, which is the control's single
        /// visual child.
        /// </summary>
        private readonly Border _bar;
        private readonly Thumb _start;
        private readonly Thumb _end;
        private readonly Canvas _canvas;

        public CurveTimelineBar()
        {
            _start = CreateThumb(Cursors.SizeWE);
            _end = CreateThumb(Cursors.SizeWE);
            _bar = new Border { BorderBrush = Brushes.SteelBlue, BorderThickness = new Thickness(1), Background = Brushes.AliceBlue };
            _canvas = new Canvas { ClipToBounds = true };
            _canvas.Children.Add(_bar);
            _canvas.Children.Add(_start);
            _canvas.Children.Add(_end);
            // The canvas is registered as this control's own visual child. Together with the
            // VisualChildrenCount and GetVisualChild overrides, this makes it the only visual the
            // control renders.
            AddVisualChild(_canvas);

            _start.DragStarted += (sender, e) => Run(StartResizeCommand);
            _end.DragStarted += (sender, e) => Run(StartResizeCommand);
            // The drag distance in pixels is divided by PixelsPerMillisecond to get milliseconds.
            // For example, a drag of -20 px at 0.1 takes 200 ms off the delay, and the result is
            // clamped at 0. Duration is kept, so the right edge moves along with the left one.
            _start.DragDelta += (sender, e) => Resize(Math.Max(0, Delay + e.HorizontalChange / PixelsPerMillisecond), Duration);
            // The right edge changes only the duration, which never drops below 1 ms. For example,
            // +30 px at 0.1 adds 300 ms.
            _end.DragDelta += (sender, e) => Resize(Delay, Math.Max(1, Duration + e.HorizontalChange / PixelsPerMillisecond));
            _start.DragCompleted += (sender, e) => Run(EndResizeCommand);
            _end.DragCompleted += (sender, e) => Run(EndResizeCommand);
        }

        public double Delay
        {
            get => (double)GetValue(DelayProperty);
            set => SetValue(DelayProperty, value);
        }

        public double Duration
        {
            get => (double)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public double PixelsPerMillisecond
        {
            get => (double)GetValue(PixelsPerMillisecondProperty);
            set => SetValue(PixelsPerMillisecondProperty, value);
        }

        public ICommand StartResizeCommand
        {
            get => (ICommand)GetValue(StartResizeCommandProperty);
            set => SetValue(StartResizeCommandProperty, value);
        }

        public ICommand ResizeCommand
        {
            get => (ICommand)GetValue(ResizeCommandProperty);
            set => SetValue(ResizeCommandProperty, value);
        }

        public ICommand EndResizeCommand
        {
            get => (ICommand)GetValue(EndResizeCommandProperty);
            set => SetValue(EndResizeCommandProperty, value);
        }

        /// <summary>
        /// The canvas is the only child, so every index returns it.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _canvas;

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // The content is shown inside the bar through a new ContentPresenter. That presenter
            // takes the ContentTemplate set at this moment.
            RemoveLogicalChild(oldContent);
            _bar.Child = new ContentPresenter { Content = newContent, ContentTemplate = ContentTemplate };
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _canvas.Measure(constraint);
            _bar.Measure(constraint);
            // The desired width is the whole delay plus the duration in pixels, plus 8. The 6 px
            // thumbs overhang each edge by 3. The width is capped at the available space and the
            // height is fixed at 24. For example, Delay 500, Duration 1000 and a scale of 0.1 give
            // 158 px.
            return new Size(Math.Min(constraint.Width, (Delay + Duration) * PixelsPerMillisecond + 8), 24);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            double left = Delay * PixelsPerMillisecond;
            // A width of at least 1 px keeps a zero-length duration visible and grabbable.
            double width = Math.Max(1, Duration * PixelsPerMillisecond);
            _bar.Width = width;
            _bar.Height = arrangeSize.Height;
            Canvas.SetLeft(_bar, left);
            // Each 6 px thumb is shifted by 3 so that it is centred on its edge of the bar.
            Canvas.SetLeft(_start, left - 3);
            Canvas.SetLeft(_end, left + width - 3);
            _start.Height = _end.Height = arrangeSize.Height;
            // The canvas fills the arranged area, and its ClipToBounds cuts off whatever lies
            // beyond it.
            _canvas.Arrange(new Rect(arrangeSize));
            return arrangeSize;
        }

        private void Resize(double delay, double duration)
        {
            // When Delay and Duration are bound, the source receives both values before
            // ResizeCommand runs, so the command sees the new size.
            Delay = delay;
            Duration = duration;
            Run(ResizeCommand);
        }

        private static void Run(ICommand command)
        {
            // Every command is optional. A null command or a false CanExecute skips it silently,
            // and the parameter is always null.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private static Thumb CreateThumb(Cursor cursor)
        {
            return new Thumb { Width = 6, Cursor = cursor, Opacity = 0.6 };
        }
    }
}
