// Stand-in for the Studio editor (host program, not in this repository): a row of the Studio's tree grids:
// expanded, selected, shown.
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Mvvm
{
    public abstract class TreeGridRowViewModel : ViewModel
    {
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isVisible = true;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }
    }
}
