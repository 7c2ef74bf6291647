/*
 * Scrolls the attached element, or only the area set in TargetRectangle, into view whenever
 * IsSelected turns true, and once on attach if IsActiveOnAttach is true and the element is already
 * selected. Both triggers go through BringIntoViewIfTheElementIsSelected, which needs an attached
 * element and a true IsSelected, so a selection bound before attaching waits until OnAttached.
 * Changing TargetRectangle alone never scrolls; the new area is used at the next trigger.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.AttachedProperties
{
    /// <summary>
    /// This behaviour was created for bringing an element
    /// into view to the user. For example if an element is selected the element
    /// needs to be scrolled into the view.
    /// </summary>
    public class ScrollIntoViewBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// <c>true</c> if the element should be brought into view, <c>false</c> if not to do anything.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(ScrollIntoViewBehavior),
                new PropertyMetadata(false, IsSelectedPropertyChanged)
            );

        /// <summary>
        /// Sets <c>true</c> if the element should be brought into view, <c>false</c> if not to do anything.
        /// </summary>
        public bool IsSelected
        {
            get => (bool) GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <inheritdoc cref="IsSelectedProperty"/>
        private static void IsSelectedPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
            // WPF calls this only when the value actually changes, so setting true twice scrolls
            // once; turning it false reaches the check below and does nothing.
            if (dependencyObject is ScrollIntoViewBehavior scrollIntoViewBehavior)
            {
                scrollIntoViewBehavior.BringIntoViewIfTheElementIsSelected();
            }
        }

        /// <summary>
        /// The area of the element which should be brought into view
        /// </summary>
        public static readonly DependencyProperty TargetRectangleProperty =
            DependencyProperty.Register(nameof(TargetRectangle), typeof(Rect), typeof(ScrollIntoViewBehavior),
                new PropertyMetadata(Rect.Empty));

        /// <summary>
        /// Sets the area of the element which should be brought into view<br/>
        /// If <see cref="Rect.Empty"/> it will bring into view the whole element bounding
        /// </summary>
        public Rect TargetRectangle
        {
            get => (Rect) GetValue(TargetRectangleProperty);
            set => SetValue(TargetRectangleProperty, value);
        }

        /// <summary>
        /// Property which defines whether this behaviour brings the element into view when attached.
        /// </summary>
        public static readonly DependencyProperty IsActiveOnAttachProperty =
            DependencyProperty.Register(nameof(IsActiveOnAttach), typeof(bool), typeof(ScrollIntoViewBehavior),
                new FrameworkPropertyMetadata(true)
            );

        /// <summary>
        /// Gets or sets whether this behaviour brings the element into view when attached.
        /// </summary>
        public bool IsActiveOnAttach
        {
            get => (bool) GetValue(IsActiveOnAttachProperty);
            set => SetValue(IsActiveOnAttachProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            // Defaults to true, so a selected element is scrolled into view as soon as the
            // behaviour attaches unless this is set false.
            if (IsActiveOnAttach)
            {
                BringIntoViewIfTheElementIsSelected();
            }
        }

        /// <summary>
        /// Checks if the element is selected and should be brought into view.
        /// </summary>
        private void BringIntoViewIfTheElementIsSelected()
        {
            // AssociatedObject is null before attaching and after detaching, so selection changes
            // in those states do nothing.
            if ((AssociatedObject != null) && IsSelected)
            {
                // Rect.Empty, the default, makes WPF bring the element's whole bounds into view;
                // any other rectangle is in the element's own coordinates, e.g. 0,0,50,20 shows
                // its top-left 50 by 20 area.
                AssociatedObject.BringIntoView(TargetRectangle);
            }
        }
    }
}
