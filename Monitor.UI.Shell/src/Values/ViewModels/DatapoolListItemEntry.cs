/*
 * Pairs a list index with its value view model for binding. Both setters go through SetProperty,
 * so bound views are notified only when a value actually changes.
 */
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    internal class DatapoolListItemEntry : BindableBase
    {
        private uint _index;
        private IValueViewModel _valueViewModel;

        public uint Index
        {
            get => _index;
            set => SetProperty(ref _index, value);
        }

        public IValueViewModel ValueViewModel
        {
            get => _valueViewModel;
            set => SetProperty(ref _valueViewModel, value);
        }
    }
}
