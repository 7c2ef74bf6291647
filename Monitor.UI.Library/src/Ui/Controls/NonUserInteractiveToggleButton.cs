/*
 * A toggle button whose clicks leave its checked state unchanged unless
 * IsDirectUserInteractionEnabled is true, which it is not by default, while IsChecked can still be
 * set from code or a binding.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Jaldanex.Guide.Monitor.Ui.Controls
{
    public class NonUserInteractiveToggleButton : ToggleButton
    {
        public static readonly DependencyProperty IsDirectUserInteractionEnabledProperty =
            DependencyProperty.Register("IsDirectUserInteractionEnabled", typeof(bool), typeof(NonUserInteractiveToggleButton), new PropertyMetadata(false));

        /// <summary>
        /// Skipping base.OnToggle is what stops a click from flipping IsChecked.
        /// </summary>
        protected override void OnToggle()
        {
            if (IsDirectUserInteractionEnabled)
            {
                base.OnToggle();
            }
        }

        public bool IsDirectUserInteractionEnabled 
        { 
            get { return (bool)GetValue(IsDirectUserInteractionEnabledProperty); } 
            set { SetValue(IsDirectUserInteractionEnabledProperty, value); } 
        }
    }
}
