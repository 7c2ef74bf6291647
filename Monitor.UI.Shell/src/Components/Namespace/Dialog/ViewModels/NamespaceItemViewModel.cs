/*
 * Pairs an offered NamespaceItem with its resolved namespace view model and keeps the row's check
 * mark, which the dialog view model reads through SelectedItems after acceptance.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Namespace.ViewModels;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Namespace.Dialog.ViewModels
{
    /// <summary>
    /// One row of the namespace select dialog, with its check mark.
    /// </summary>
    internal class NamespaceItemViewModel : BindableBase, INamespaceItemViewModel
    {
        private bool _isSelected;

        public NamespaceItemViewModel(NamespaceItem item, INamespaceViewModel @namespace)
        {
            Item = item;
            Namespace = @namespace;
        }

        public NamespaceItem Item { get; }

        public INamespaceViewModel Namespace { get; }

        public string Name => Item.Name;

        public bool IsSelected
        {
            get => _isSelected;
            // SetProperty raises change notification only when the value differs.
            set => SetProperty(ref _isSelected, value);
        }
    }
}
