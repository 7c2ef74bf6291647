/*
 * Sorts animation view models first by their group's Order and then by the wrapped widget's name,
 * using the shared default string comparer. The non-generic overload casts both arguments through
 * Precondition.As and then delegates to the typed overload.
 */
using System.Collections;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    class AnimationViewModelComparer : IComparer, IComparer<AnimationViewModel>
    {
        public int Compare(object x, object y)
        {
            var xViewModel = Precondition.As<AnimationViewModel>(x, nameof(x));
            var yViewModel = Precondition.As<AnimationViewModel>(y, nameof(y));
            return Compare(xViewModel, yViewModel);
        }
        public int Compare(AnimationViewModel x, AnimationViewModel y)
        {
            // This check also makes two nulls compare equal. After it, a null argument sorts
            // before a non-null one.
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

            int groupCompareResult = x.Group.CompareTo(y.Group);
            if (groupCompareResult != 0)
            {
                return groupCompareResult;
            }
            // Reached only within the same group. The null-conditional access passes a null name
            // when the widget is missing instead of throwing.
            return DefaultStringComparer.DefaultInstance.Compare(x.AnimationContainerWidget?.Name, y.AnimationContainerWidget?.Name);
        }
    }
}
