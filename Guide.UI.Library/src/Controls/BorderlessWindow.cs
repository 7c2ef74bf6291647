/*
 * A window that takes its chrome from its default style. The static constructor points the default
 * style key at this type so the theme's template is used, and OnApplyTemplate wires any caption
 * buttons found in that template to minimize, maximize, toggle between normal and maximized, and
 * close. QuickAccess holds arbitrary content for the template to show, and
 * MaximizedBorderThickness gives an even inset computed from system screen metrics that a template
 * can bind to.
 */
namespace Jaldanex.Guide.Ui.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    [TemplatePart(Name = "PART_CloseButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_RestoreButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_MaximizeButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_MinimizeButton", Type = typeof(Button))]
    public class BorderlessWindow : Window
    {
        /// <summary>
        /// Registered with AffectsRender, so assigning new content triggers a render pass; the
        /// default is null.
        /// </summary>
        public static readonly DependencyProperty QuickAccessProperty = DependencyProperty.Register(
            "QuickAccess",
            typeof(object),
            typeof(BorderlessWindow),
            new FrameworkPropertyMetadata(default(object), FrameworkPropertyMetadataOptions.AffectsRender));

        static BorderlessWindow()
        {
            // Without this override the window would keep the plain Window style, and none of the
            // PART_ buttons below would exist.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BorderlessWindow), new FrameworkPropertyMetadata(typeof(BorderlessWindow)));
        }

        public Thickness MaximizedBorderThickness
        {
            get
            {
                // Each side is half the gap between the maximized primary screen size and the work
                // area's right or bottom edge. Example: a maximized width of 1936 with a work area
                // right edge of 1920 gives 8 left and right, and a height of 1096 with a bottom
                // edge of 1040 gives 28 top and bottom.
                return new Thickness((SystemParameters.MaximizedPrimaryScreenWidth - SystemParameters.WorkArea.Right) / 2, (SystemParameters.MaximizedPrimaryScreenHeight - SystemParameters.WorkArea.Bottom) / 2, (SystemParameters.MaximizedPrimaryScreenWidth - SystemParameters.WorkArea.Right) / 2, (SystemParameters.MaximizedPrimaryScreenHeight - SystemParameters.WorkArea.Bottom) / 2);
            }
        }

        public object QuickAccess
        {
            get => this.GetValue(QuickAccessProperty);
            set => this.SetValue(QuickAccessProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Every part is optional; a template that lacks one, or supplies a non-Button under
            // that name, leaves that action unwired.
            if (this.GetTemplateChild("PART_MinimizeButton") is Button minimizeButton)
                minimizeButton.Click += this.OnMinimize;

            if (this.GetTemplateChild("PART_MaximizeButton") is Button maximizeButton)
                maximizeButton.Click += this.OnMaximize;

            if (this.GetTemplateChild("PART_RestoreButton") is Button restoreButton)
                restoreButton.Click += this.OnRestore;

            if (this.GetTemplateChild("PART_CloseButton") is Button closeButton)
                closeButton.Click += this.OnClose;
        }

        private void OnMinimize(object sender, RoutedEventArgs routedEventArgs)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void OnMaximize(object sender, RoutedEventArgs routedEventArgs)
        {
            this.WindowState = WindowState.Maximized;
        }

        private void OnRestore(object sender, RoutedEventArgs routedEventArgs)
        {
            // Acts as a toggle. From Normal it maximizes, and from Maximized or Minimized it
            // returns to Normal.
            this.WindowState = this.WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        private void OnClose(object sender, RoutedEventArgs routedEventArgs)
        {
            this.Close();
        }
    }
}
