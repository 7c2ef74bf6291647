using System.Windows;
using System.Windows.Controls.Primitives;

namespace Jaldanex.Guide.Monitor.UiLibrary.Ui.Controls
{
    /// <summary>
    ///     Custom Toggle Button, which directly prevents user from clicking and changing toggle status
    /// </summary>
    public class NonUserInteractiveToggleButton : ToggleButton
    {
        /// <summary>
        ///     Toggling the button status
        /// </summary>
        protected override void OnToggle()
        {
            if (IsDirectUserInteractionEnabled)
            {
                base.OnToggle();
            }
        }

        /// <summary>
        ///     Dependency property for enabling user to directly click and toggle around.
        /// </summary>
        public static readonly DependencyProperty IsDirectUserInteractionEnabledProperty = DependencyProperty.Register(
            nameof(IsDirectUserInteractionEnabled), typeof(bool), typeof(NonUserInteractiveToggleButton),
            new PropertyMetadata(false));

        /// <summary>
        ///     Direct user interaction of toggles is enabled/disabled.
        /// </summary>
        public bool IsDirectUserInteractionEnabled
        {
            get => (bool) GetValue(IsDirectUserInteractionEnabledProperty);
            set => SetValue(IsDirectUserInteractionEnabledProperty, value);
        }
    }
}
