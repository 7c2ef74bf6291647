/*
 * Wraps a WPF DependencyObject so it can be passed around as an IControlAnchor.
 */
using System.Windows;
using JetBrains.Annotations;

namespace Jaldanex.Guide.Ui.Mvvm
{
    /// <summary>
    /// A <see cref="IControlAnchor"/> for WPF.
    /// This implementation wraps a <see cref="DependencyObject"/> that is used as an anchor.
    /// </summary>
    public class WpfControlAnchor : IControlAnchor
    {
        /// <summary>
        /// Set only in the constructor, so an anchor always refers to the same control.
        /// </summary>
        [NotNull]
        public DependencyObject Control { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="control">The anchoring <see cref="DependencyObject"/>.</param>
        public WpfControlAnchor([NotNull]DependencyObject control)
        {
            Control = control;
        }
    }
}
