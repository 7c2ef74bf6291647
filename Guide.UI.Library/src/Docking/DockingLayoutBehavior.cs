/*
 * Attaches to an AvalonDock DockingManager and publishes an IDockingLayout wrapper for it through
 * the DockingLayout dependency property. A view model can bind to that property and then query or
 * steer the docking layout.
 */
using System.Windows;
using System.Windows.Interactivity;
using Xceed.Wpf.AvalonDock;

namespace Jaldanex.Guide.Ui.Docking
{
    /// <inheritdoc />
    public class DockingLayoutBehavior : Behavior<DockingManager>
    {
        #region Public Api

        /// <summary>
        ///     The <see cref="DockingLayout" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty DockingLayoutProperty =
            DependencyProperty.Register(nameof(DockingLayout), typeof(IDockingLayout), typeof(DockingLayoutBehavior),
                new FrameworkPropertyMetadata((IDockingLayout)null));

        /// <summary>
        ///     Gets or sets the IDockingLayout.
        /// </summary>
        public IDockingLayout DockingLayout
        {
            // Null until the behavior is attached.
            get { return (IDockingLayout)GetValue(DockingLayoutProperty); }
            set { SetValue(DockingLayoutProperty, value); }
        }
        #endregion

        #region Behavior<DockingManager>

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();

            var dockingLayout = new DockingLayout(AssociatedObject);
            // SetCurrentValue keeps any binding on the property in place, so a OneWayToSource
            // binding carries the new wrapper to its source; each attach creates a new wrapper.
            SetCurrentValue(DockingLayoutProperty, dockingLayout);
        }
        #endregion
    }
}
