using System;
using System.Collections.Generic;
using System.ComponentModel;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.ViewModels;

namespace Jaldanex.Guide.Studio.Navigation.ViewModels
{
    /// <summary>
    /// Base of the navigation panels: a tree and, while a filter text is set, a filtered tree. The selected
    /// node of the active tree is published as the panel's selection; selections of the active editor are
    /// handed to <see cref="UpdateSelection(SelectionSource, ModelSelection)"/>.
    /// </summary>
    internal abstract class AbstractNavigationViewModel : DockablePartViewModelBase
    {
        private readonly SelectionProducer _selectionProducer;
        private ISelectionProducer _editorSelection;
        private string _filterText = string.Empty;
        private bool _isSearchResultAvailable;
        private IEnumerable<IMenuItemViewModel> _toolbarItems;

        protected AbstractNavigationViewModel(WorkbenchPartId contentId, IWorkbenchViewModel workbench,
            INavigationTreeController treeController, SelectionSource selectionSource) : base(contentId)
        {
            Workbench = workbench;
            TreeController = treeController;
            Tree = new NavigationTreeViewModel { Parent = this };
            FilterTree = new NavigationTreeViewModel { Parent = this };
            Tree.SelectedNodeChanged += OnSelectedNodeChanged;
            FilterTree.SelectedNodeChanged += OnSelectedNodeChanged;
            Tree.PropertyChanged += OnTreePropertyChanged;

            _selectionProducer = new SelectionProducer(selectionSource.Name);
            RegisterService<ISelectionProducer>(_selectionProducer);

            Workbench.ActiveEditorChanged += OnActiveEditorChangedForSelection;
            FollowEditorSelection(Workbench.ActiveEditor);
        }

        public IWorkbenchViewModel Workbench { get; }

        public INavigationTreeController TreeController { get; }

        /// <summary>The tree of the whole content.</summary>
        public NavigationTreeViewModel Tree { get; }

        /// <summary>The tree of what matches the filter text.</summary>
        public NavigationTreeViewModel FilterTree { get; }

        public NavigationTreeViewModel ActiveTree => IsSearchResultAvailable ? FilterTree : Tree;

        public bool IsSearchResultAvailable
        {
            get => _isSearchResultAvailable;
            private set
            {
                if (SetProperty(ref _isSearchResultAvailable, value))
                {
                    OnPropertyChanged(nameof(ActiveTree));
                }
            }
        }

        /// <summary>Setting a text builds the filtered tree; an empty text shows the whole tree again.</summary>
        public string FilterText
        {
            get => _filterText;
            set
            {
                if (!SetProperty(ref _filterText, value ?? string.Empty))
                {
                    return;
                }

                if (_filterText.Length == 0)
                {
                    IsSearchResultAvailable = false;
                    return;
                }

                UpdateFilter(_filterText);
                IsSearchResultAvailable = true;
            }
        }

        public IEnumerable<IMenuItemViewModel> ToolbarItems
        {
            get => _toolbarItems;
            protected set => SetProperty(ref _toolbarItems, value);
        }

        /// <summary>Builds <see cref="FilterTree"/> for the text.</summary>
        protected abstract void UpdateFilter(string filterText);

        /// <summary>Called when another part publishes a selection.</summary>
        public abstract void UpdateSelection(SelectionSource source, ModelSelection selection);

        /// <summary>Selects the node of the part's nearest model element in the active tree.</summary>
        protected void UpdateSelection(IModelPart part)
        {
            TreeController.SetSelectedElement(ActiveTree, part?.GetNearest<IModelElement>());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Workbench.ActiveEditorChanged -= OnActiveEditorChangedForSelection;
                FollowEditorSelection(null);
                Tree.SelectedNodeChanged -= OnSelectedNodeChanged;
                FilterTree.SelectedNodeChanged -= OnSelectedNodeChanged;
                Tree.PropertyChanged -= OnTreePropertyChanged;
                Tree.Dispose();
                FilterTree.Dispose();
            }

            base.Dispose(disposing);
        }

        private void OnSelectedNodeChanged(object sender, EventArgs e)
        {
            var tree = (NavigationTreeViewModel)sender;
            _selectionProducer.Selection = ModelSelection.FromParts(tree.SelectedNode?.Element);
        }

        /// <summary>Follows the new editor and takes its current selection (none without an editor or a selection).</summary>
        private void OnActiveEditorChangedForSelection(object sender, ActiveEditorChangedEventArgs e)
        {
            FollowEditorSelection(e.NewEditor);
            TakeEditorSelection();
        }

        /// <summary>
        /// A new root (the outline rebuilt for a new editor, after the editor's selection was taken in the old tree)
        /// leaves no node of the old tree selected and takes the editor's selection in the new one.
        /// </summary>
        private void OnTreePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NavigationTreeViewModel.RootNode))
            {
                Tree.SelectedNode = null;
                TakeEditorSelection();
            }
        }

        private void TakeEditorSelection()
        {
            UpdateSelection(_editorSelection?.Source, _editorSelection?.Selection ?? ModelSelection.Empty);
        }

        private void FollowEditorSelection(IEditorViewModel editor)
        {
            if (_editorSelection != null)
            {
                _editorSelection.SelectionChanged -= OnEditorSelectionChanged;
            }

            _editorSelection = editor?.GetService<ISelectionProducer>();
            if (_editorSelection != null)
            {
                _editorSelection.SelectionChanged += OnEditorSelectionChanged;
            }
        }

        private void OnEditorSelectionChanged(object sender, EventArgs e)
        {
            var producer = (ISelectionProducer)sender;
            UpdateSelection(producer.Source, producer.Selection);
        }
    }
}
