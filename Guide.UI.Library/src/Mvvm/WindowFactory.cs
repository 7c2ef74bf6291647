/*
 * Turns a view model into a window. It reads the view type from the ViewType attribute, creates
 * that type with its parameterless constructor and sets the view model as DataContext.
 */
using System;
using System.Windows;
using Jaldanex.Guide.Utilities;
using JetBrains.Annotations;

namespace Jaldanex.Guide.Ui.Mvvm
{
    internal class WindowFactory
    {
        [NotNull]
        internal virtual Type GetViewTypeForViewModel([NotNull] IViewModel viewModel)
        {
            if (viewModel == null)
            {
                // A null view model is rejected with an ArgumentException.
                throw new ArgumentException(nameof(viewModel));
            }

            var viewModelType = viewModel.GetType();

            var viewType = viewModelType.GetAttributeValue((ViewTypeAttribute attribute) => attribute.ViewType);
            if (viewType == null)
            {
                // A view model class without the attribute fails here instead of producing a
                // window.
                throw new NullReferenceException("The ViewType-Attribute for this ViewModel could not be found.");
            }

            return viewType;
        }

        [CanBeNull]
        internal virtual Window CreateAndBindWindowForViewModel([NotNull]IViewModel viewModel)
        {
            var viewType = GetViewTypeForViewModel(viewModel);

            // A view type that is not a Window yields null, and no DataContext is set.
            var window = Activator.CreateInstance(viewType) as Window;
            if (window != null)
            {
                window.DataContext = viewModel;
            }

            return window;
        }
    }
}
