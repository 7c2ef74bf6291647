/*
 * Supplies AvalonDock with size defaults for tool panels as they are inserted into the layout.
 * Four bindable dependency properties hold the auto-hide width, the auto-hide height and their
 * minimums; their default, NaN, means "leave AvalonDock's value alone". Before an anchorable is
 * inserted, the minimums go through ApplyLayoutConstraints and the plain sizes through
 * ApplyDefaultLayout, after which placement is left to AvalonDock. ApplyLayoutConstraints is also
 * public through IWorkbenchLayoutStrategy, so callers can reapply the minimums to an existing
 * anchorable without touching its current size.
 */
using Xceed.Wpf.AvalonDock.Layout;
using System.Windows;

namespace Jaldanex.Guide.Ui.Docking
{
    /// <inheritdoc cref="ILayoutUpdateStrategy" />
    /// <inheritdoc cref="IWorkbenchLayoutStrategy" />
    public class WorkbenchLayoutStrategy : DependencyObject, IWorkbenchLayoutStrategy, ILayoutUpdateStrategy
    {
        #region Public Api

        /// <summary>
        ///     The <see cref="AutoHideWidth" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoHideWidthProperty =
            DependencyProperty.Register(nameof(AutoHideWidth), typeof(double), typeof(WorkbenchLayoutStrategy),
                new FrameworkPropertyMetadata(double.NaN));

        /// <summary>
        ///     Gets or sets the width while in auto-hide mode.
        /// </summary>
        public double AutoHideWidth
        {
            // Read through the dependency property system, so a style or binding can supply the
            // value.
            get { return (double)GetValue(AutoHideWidthProperty); }
            set { SetValue(AutoHideWidthProperty, value); }
        }
        
        /// <summary>
        ///     The <see cref="AutoHideMinWidth" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoHideMinWidthProperty =
            DependencyProperty.Register(nameof(AutoHideMinWidth), typeof(double), typeof(WorkbenchLayoutStrategy),
                new FrameworkPropertyMetadata(double.NaN));
        
        /// <summary>
        ///     Gets or sets the minimum width while in auto-hide mode.
        /// </summary>
        public double AutoHideMinWidth
        {
            // Example: setting 150 here gives every later-inserted anchorable an AutoHideMinWidth
            // of 150, while NaN keeps the anchorable's own minimum.
            get { return (double)GetValue(AutoHideMinWidthProperty); }
            set { SetValue(AutoHideMinWidthProperty, value); }
        }
        
        /// <summary>
        ///     The <see cref="AutoHideHeight" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoHideHeightProperty =
            DependencyProperty.Register(nameof(AutoHideHeight), typeof(double), typeof(WorkbenchLayoutStrategy),
                new FrameworkPropertyMetadata(double.NaN));

        /// <summary>
        ///     Gets or sets the height while in auto-hide mode.
        /// </summary>
        public double AutoHideHeight
        {
            // Copied only when an anchorable is inserted, so changing it afterwards does not
            // resize panels already shown.
            get { return (double)GetValue(AutoHideHeightProperty); }
            set { SetValue(AutoHideHeightProperty, value); }
        }

        /// <summary>
        ///     The <see cref="AutoHideMinHeight" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoHideMinHeightProperty =
            DependencyProperty.Register(nameof(AutoHideMinHeight), typeof(double), typeof(WorkbenchLayoutStrategy),
                new FrameworkPropertyMetadata(double.NaN));

        /// <summary>
        ///     Gets or sets the minimum height while in auto-hide mode.
        /// </summary>
        public double AutoHideMinHeight
        {
            get { return (double)GetValue(AutoHideMinHeightProperty); }
            set { SetValue(AutoHideMinHeightProperty, value); }
        }

        #endregion
        #region ILayoutUpdateStrategy
        /// <inheritdoc />
        public bool BeforeInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableToShow,
            ILayoutContainer destinationContainer)
        {
            // Ensure that parts/tools have a decent default size when they are being shown for the 1st time
            ApplyLayoutConstraints(anchorableToShow);
            // Sizes are copied after minimums, and a NaN property skips its assignment. With only
            // AutoHideWidth = 300 set, the anchorable receives AutoHideWidth 300 and keeps all its
            // other values.
            ApplyDefaultLayout(anchorableToShow);
            return false; // false => let AvalonDock decide where to put the new anchorable
        }

        /// <inheritdoc />
        public void AfterInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableShown) {}

        /// <inheritdoc />
        public bool BeforeInsertDocument(LayoutRoot layout, LayoutDocument anchorableToShow,
            ILayoutContainer destinationContainer)
        {
            // Ensure that editors have a decent size when they are being shown for the 1st time
            ApplyLayoutConstraints(anchorableToShow);
            // Because of the parameter's static type, the call binds to the LayoutDocument
            // overload of ApplyLayoutConstraints, so no auto-hide sizes are copied to documents.
            return false; // false => let AvalonDock decide where to put the new anchorable
        }

        /// <inheritdoc />
        public void AfterInsertDocument(LayoutRoot layout, LayoutDocument anchorableShown) {}
        #endregion
        #region IWorkbenchLayoutStrategy
        /// <inheritdoc cref="IWorkbenchLayoutStrategy" />
        public void ApplyLayoutConstraints(LayoutAnchorable anchorable)
        {
            if (anchorable == null)
            {
                // Null is ignored, so callers need no check of their own.
                return;
            }
            if (IsSet(AutoHideMinHeight))
            {
                // Each property is copied independently, so a minimum can be set without a default
                // size and the other way round.
                anchorable.AutoHideMinHeight = AutoHideMinHeight;
            }
            if (IsSet(AutoHideMinWidth))
            {
                anchorable.AutoHideMinWidth = AutoHideMinWidth;
            }
        }

        /// <inheritdoc cref="IWorkbenchLayoutStrategy" />
        public void ApplyLayoutConstraints(LayoutDocument document) {}
        #endregion

        #region Helpers
        private void ApplyDefaultLayout(LayoutAnchorable anchorable)
        {
            if (anchorable == null)
            {
                return;
            }
            if (IsSet(AutoHideHeight))
            {
                anchorable.AutoHideHeight = AutoHideHeight;
            }
            if (IsSet(AutoHideWidth))
            {
                anchorable.AutoHideWidth = AutoHideWidth;
            }
        }

        /// <summary>
        /// NaN never equals anything, itself included, so IsNaN is the only reliable test;
        /// infinities count as set and are copied.
        /// </summary>
        private bool IsSet(double value)
        {
            return double.IsNaN(value) == false;
        }
        #endregion
    }
}
