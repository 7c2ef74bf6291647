/*
 * A ComboBox behavior that, after any selection change leaving SelectedItem null, sets
 * SelectedIndex to -1 so the index never points at an item that is not selected. The handler is
 * hooked in OnAttached and unhooked in OnDetaching, so it only runs while attached.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Monitor.UiLibrary.Ui.Behaviors
{
    /// <summary>
    ///     Remove SelectedIndex when SelectedItem is null behavior
    /// </summary>
    public class RemoveSelectedIndexWhenSelectedItemIsNullBehavior : Behavior<ComboBox>
    {
        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += SelectionChangedHandler;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= SelectionChangedHandler;

            base.OnDetaching();
        }

        private void SelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            if (AssociatedObject.SelectedItem is null)
            {
                // -1 is the ComboBox value for "no selection", so the index and the null item
                // agree.
                AssociatedObject.SelectedIndex = -1;
            }
        }
    }
}
