/*
 * Backs the overlay dialog with a fixed list of row view models and a default collection view over
 * that list. Changing FilterText refreshes the view, whose predicate keeps rows whose item name or
 * namespace path contains the text. The two commands close the dialog with a true or false result,
 * which ShowDialog returns to the caller, and SelectedItems then reads the check marks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog.ViewModels;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Views;
using Prism.Commands;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog
{
    /// <summary>
    /// The namespace select dialog: lists the offered items with their namespaces, filters them by
    /// text, and hands back the checked ones when accepted.
    /// </summary>
    [ViewType(typeof(OverlayDialog))]
    public class NamespaceItemSelectorOverlayViewmodel : OverlayDialogViewModel
    {
        private readonly IWindowManager _windowManager;
        private string _filterText;

        internal NamespaceItemSelectorOverlayViewmodel(string infoText, IEnumerable<INamespaceItemViewModel> items, IWindowManager windowManager)
        {
            _windowManager = windowManager;
            // The info text doubles as the window title.
            Title = infoText;
            InfoText = infoText;
            Items = items.ToList();
            ItemsView = CollectionViewSource.GetDefaultView(Items);
            // Matching is a case-insensitive substring test, and an empty or null filter shows
            // every row. For example, the filter "sys" keeps a row named "FileSystem" and a row
            // whose namespace path contains "Sys".
            ItemsView.Filter = item => string.IsNullOrEmpty(FilterText)
                || ((INamespaceItemViewModel)item).Item.Name.IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) >= 0
                || ((INamespaceItemViewModel)item).Namespace.Path.IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) >= 0;
            AcceptCommand = new DelegateCommand(() => Close(true));
            CancelCommand = new DelegateCommand(() => Close(false));
        }

        public string InfoText { get; }

        public IReadOnlyList<INamespaceItemViewModel> Items { get; }

        public ICollectionView ItemsView { get; }

        public string FilterText
        {
            get => _filterText;
            set
            {
                // The view is refreshed only when the text actually changed.
                if (SetProperty(ref _filterText, value))
                {
                    ItemsView.Refresh();
                }
            }
        }

        public ICommand AcceptCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// The checked items, in the order they were offered.
        /// </summary>
        public IEnumerable<NamespaceItem> SelectedItems =>
            Items.OfType<NamespaceItemViewModel>().Where(item => item.IsSelected).Select(item => item.Item).ToList();

        private void Close(bool accepted)
        {
            // The overlay is marked as closing before the window manager closes the dialog with
            // the result.
            SetClosingOverlay();
            CloseDialog(accepted, _windowManager);
        }
    }
}
