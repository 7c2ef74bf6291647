using System;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;

namespace Jaldanex.Guide.Ui.Behaviors
{
    /// <summary>
    ///     Base for a StyleAttachableBehavior behavior. The TTarget specify the behavior target,
    ///     the TBehavior specify the behavior class.
    /// </summary>
    /// <typeparam name="TTarget">
    ///     The target
    /// </typeparam>
    /// <typeparam name="TBehavior">
    ///     The behavior class
    /// </typeparam>
    public class StyleAttachableBehavior<TTarget, TBehavior> : Behavior<TTarget>
        where TTarget : FrameworkElement
        where TBehavior : Behavior<TTarget>
    {
        #region Static Members

        /// <summary>
        ///     Gets or sets a value indicating whether an element is enabled or not.
        ///     Can be used in styles to enable and disable the TBehavior behavior.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(StyleAttachableBehavior<TTarget, TBehavior>),
                new PropertyMetadata(false, IsEnabledChangedCallback));

        public static void SetIsEnabled(DependencyObject element, bool isEnabled)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(IsEnabledProperty, isEnabled);
        }

        public static bool GetIsEnabled(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (bool) element.GetValue(IsEnabledProperty);
        }

        private static void IsEnabledChangedCallback(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var behaviors = Interaction.GetBehaviors(dependencyObject);
            if ((bool) e.NewValue)
            {
                if (!behaviors.OfType<TBehavior>().Any())
                {
                    var behavior = Activator.CreateInstance<TBehavior>();
                    behaviors.Add(behavior);
                }
            }
            else
            {
                foreach (var behavior in behaviors.ToArray())
                {
                    if (behavior is TBehavior)
                    {
                        behaviors.Remove(behavior);
                    }
                }
            }
        }

        #endregion
    }
}
