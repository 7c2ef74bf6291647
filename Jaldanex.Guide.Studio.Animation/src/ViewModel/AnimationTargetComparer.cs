/*
 * Orders animated property view models for sorting. Equal references compare as equal, and null
 * sorts before anything else. Broken-link properties sort after every other kind. All other pairs
 * are ordered by DisplayName with the UI's default string comparer. The untyped overload converts
 * both arguments and then defers to the typed one.
 */
using System.Collections;
using System.Collections.Generic;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    internal class AnimationTargetComparer : IComparer<AnimatedPropertyViewModelBase>, IComparer
    {
        /// <summary>
        /// Non-generic entry point for IComparer users; both arguments pass through Precondition.As
        /// with their parameter names before the typed overload decides.
        /// </summary>
        public int Compare(object x, object y)
        {
            var xProp = Precondition.As<AnimatedPropertyViewModelBase>(x, nameof(x));
            var yProp = Precondition.As<AnimatedPropertyViewModelBase>(y, nameof(y));
            return Compare(xProp, yProp);
        }

        public int Compare(AnimatedPropertyViewModelBase x, AnimatedPropertyViewModelBase y)
        {
            // This check comes before the null checks so that two nulls give 0 rather than -1.
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            // Comparing a broken link with a normal property gives 1, and the reverse order gives
            // -1 at the next check; two broken links fall back to display names.
            if (x is AnimatedBrokenLinkPropertyViewModel)
            {
                return y is AnimatedBrokenLinkPropertyViewModel
                    ? Ui.DefaultStringComparer.DefaultInstance.Compare(x.DisplayName, y.DisplayName)
                    : 1;
            }

            if (y is AnimatedBrokenLinkPropertyViewModel)
            {
                return -1;
            }

            return Ui.DefaultStringComparer.DefaultInstance.Compare(x.DisplayName, y.DisplayName);
        }
    }
}
