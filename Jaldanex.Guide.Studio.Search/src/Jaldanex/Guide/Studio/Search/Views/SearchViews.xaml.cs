/*
 * Code-behind for the search views, which turns list events into calls on the overlay's commands.
 * Each handler looks up the SearchOverlayViewModel from the sender's DataContext and runs the
 * command only when the command exists and can execute with the parameter. The search box's Loaded
 * handler records the element as the anchor for the overlay.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Search.ViewModels;

namespace Jaldanex.Guide.Studio.Search.Views
{
    /// <summary>
    /// The search views; list selections, focus and double clicks are handed to the overlay's commands.
    /// </summary>
    public partial class SearchViews : ResourceDictionary
    {
        public SearchViews()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when the DataContext is not an overlay, and Run then does nothing.
        /// </summary>
        private static SearchOverlayViewModel Overlay(object sender) => ((FrameworkElement)sender).DataContext as SearchOverlayViewModel;

        private static void Run(ICommand command, object parameter)
        {
            // Comparing with true covers a null command, since the null-conditional call then
            // yields null.
            if (command?.CanExecute(parameter) == true)
            {
                command.Execute(parameter);
            }
        }

        private void OnSearchBoxLoaded(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is SearchBoxViewModel searchBox)
            {
                // SearchBoxViewModel.ShowOverlay passes this element to the controller as the
                // place to show the overlay.
                searchBox.Anchor = sender;
            }
        }

        private void OnResultSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Run(Overlay(sender)?.SelectResultCommand, ((ListBox)sender).SelectedItem);
        }

        private void OnResultsFocused(object sender, KeyboardFocusChangedEventArgs e)
        {
            Run(Overlay(sender)?.FocusResultCommand, null);
        }

        private void OnReferenceSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unlike the result list, which passes the selected item, this handler passes the
            // event arguments themselves.
            Run(Overlay(sender)?.SelectReferenceCommand, e);
        }

        private void OnReferencesFocused(object sender, KeyboardFocusChangedEventArgs e)
        {
            Run(Overlay(sender)?.FocusReferenceCommand, null);
        }

        private void OnResultDoubleClick(object sender, MouseButtonEventArgs e)
        {
            JumpTo(sender);
        }

        private void OnReferenceDoubleClick(object sender, MouseButtonEventArgs e)
        {
            JumpTo(sender);
        }

        private static void JumpTo(object list)
        {
            // A double click with nothing selected, or with a selection that is not a result item,
            // does nothing.
            if (((ListBox)list).SelectedItem is SearchResultItemViewModel result)
            {
                Run(Overlay(list)?.JumpToElementCommand, result);
            }
        }
    }
}
