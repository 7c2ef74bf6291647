/*
 * Walks a view model's Parent chain, either to the nearest ancestor of a given type or as a lazy
 * sequence from the view model upward.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Jaldanex.Guide.Ui.Mvvm
{
    public static class ViewModelExtensions
    {
        [CanBeNull]
        public static T FindTypedViewModel<T>([CanBeNull] this IViewModel viewModel) where T : class, IViewModel
        {
            // The view model itself is checked first. A null start returns null, and the loop ends
            // only when a Parent is null.
            while (viewModel != null)
            {
                var typedViewModel = viewModel as T;
                if (typedViewModel != null)
                {
                    return typedViewModel;
                }

                viewModel = viewModel.Parent;
            }

            return null;
        }

        [NotNull, ItemNotNull]
        public static IEnumerable<IViewModel> GetHierarchy([CanBeNull] this IViewModel viewModel)
        {
            // Runs lazily, starting with the view model itself, and yields nothing for null.
            var current = viewModel;
            while (current != null)
            {
                yield return current;
                current = current.Parent;
            }
        }
    }
}
