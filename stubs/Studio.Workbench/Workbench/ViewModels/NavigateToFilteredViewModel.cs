// Stand-in for the Studio editor (host program, not in this repository): navigation to a part in a
// filtered list. When the text filter hides the part, the list shows a notice that offers to reset the
// filter or to open the part in a new panel.
using System;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench.Regions;
using Jaldanex.Guide.Ui.Mvvm;
using Prism.Commands;

namespace Jaldanex.Guide.Studio.Workbench.ViewModels
{
    public class NavigateToFilteredViewModel : ViewModel, IDisposable
    {
        private readonly Func<IModelPart, bool> _isTextFiltered;
        private readonly Func<IModelPart, bool> _isNamespaceFiltered;
        private readonly Action<IModelPart> _navigate;
        private readonly Action _resetFilter;
        private readonly Action<IModelPart> _openInNew;
        private IModelPart _hiddenPart;
        private bool _isInOtherNamespace;

        /// <param name="isTextFiltered">Whether the part passes the text filter.</param>
        /// <param name="isNamespaceFiltered">Whether the part's namespace is shown.</param>
        public NavigateToFilteredViewModel(Func<IModelPart, bool> isTextFiltered, Func<IModelPart, bool> isNamespaceFiltered,
            Action<IModelPart> navigate, Action resetFilter, Action<IModelPart> openInNew)
        {
            _isTextFiltered = isTextFiltered;
            _isNamespaceFiltered = isNamespaceFiltered;
            _navigate = navigate;
            _resetFilter = resetFilter;
            _openInNew = openInNew;
            ResetFilterCommand = new DelegateCommand(ResetFilterAndNavigate);
            OpenInNewCommand = new DelegateCommand(() => OpenInNew(HiddenPart));
            CloseCommand = new DelegateCommand(() => HiddenPart = null);
        }

        /// <summary>The part the text filter hides, while the notice shows; else null.</summary>
        public IModelPart HiddenPart
        {
            get => _hiddenPart;
            private set
            {
                SetProperty(ref _hiddenPart, value);
                OnPropertyChanged(nameof(IsNoticeVisible));
            }
        }

        public bool IsNoticeVisible => HiddenPart != null;

        /// <summary>Whether the hidden part lies outside the namespaces the list shows, too.</summary>
        public bool IsInOtherNamespace
        {
            get => _isInOtherNamespace;
            private set => SetProperty(ref _isInOtherNamespace, value);
        }

        public ICommand ResetFilterCommand { get; }

        public ICommand OpenInNewCommand { get; }

        public ICommand CloseCommand { get; }

        public void NavigateTo(IModelPart part)
        {
            if (_isTextFiltered(part))
            {
                HiddenPart = null;
                _navigate(part);
            }
            else
            {
                IsInOtherNamespace = !_isNamespaceFiltered(part);
                HiddenPart = part;
            }
        }

        public void OpenInNew(IModelPart part)
        {
            HiddenPart = null;
            _openInNew(part);
        }

        private void ResetFilterAndNavigate()
        {
            IModelPart part = HiddenPart;
            HiddenPart = null;
            _resetFilter();
            _navigate(part);
        }

        public void Dispose()
        {
            HiddenPart = null;
        }
    }

    /// <summary>The navigation service of a part with a filtered list.</summary>
    public class NavigateToFilteredViewModelService : INavigationService
    {
        private readonly NavigateToFilteredViewModel _navigateToFiltered;

        public NavigateToFilteredViewModelService(IViewModel owner, NavigateToFilteredViewModel navigateToFiltered)
        {
            _navigateToFiltered = navigateToFiltered;
        }

        public void NavigateTo(IModelPart part, bool openInNew = false)
        {
            if (openInNew)
            {
                _navigateToFiltered.OpenInNew(part);
            }
            else
            {
                _navigateToFiltered.NavigateTo(part);
            }
        }
    }
}
