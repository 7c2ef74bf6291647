using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Monitor.Ui.Behaviors
{
    /// <summary>
    /// Behavior that remove an associated ComboBox control selection, in other words - set SelectedIndex to -1,
    /// when SelectedItem value of ComboBox is set to 'null'.
    /// </summary>
    public class RemoveSelectedIndexWhenSelectedItemIsNullBehavior : Behavior<ComboBox>
    {
        /// <summary>
        /// OnAttached override implementation. Inheritted from <see cref="Behavior"/>.
        /// Called after the behavior is attached to the target object, see <see cref="Behavior.OnAttached()"/>.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SelectionChanged += SelectionChangedHandler;
        }

        /// <summary>
        /// OnDetaching override implementation. Inheritted from <see cref="Behavior"/>.
        /// Called during the detach operation but before the behavior is actually detached.
        /// The opposite of <see cref="OnAttached()"/>.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= SelectionChangedHandler;

            base.OnDetaching();
        }

        /// <summary>
        /// Behavior logic.
        /// </summary>
        /// <param name="sender">Sender instance.</param>
        /// <param name="e"><see cref="SelectionChangedEventArgs"/> instance.</param>
        private void SelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // Reset SelectedIndex, you shouldn't use SelectedIndex = 0, because 'selection changed' event will be
            // called so then nothing will be chosen, anyway we don't have any item to set SelectedItem value,
            // if it was all.
            if (AssociatedObject.SelectedItem == null)
            {
                AssociatedObject.SelectedIndex = -1;
            }
        }
    }
}
