/*
 * Backs the asset browser panel. It mirrors the asset library's folders as a flat Folders list and
 * keeps the files of the one selected folder in _assets, which are shown through a filtered,
 * path-sorted collection view. Change events from the library's folder and file collections go
 * through the dispatcher and become added or removed view models. A root-folder change rebuilds
 * everything in RefreshView. Selecting a folder moves the file subscription to that folder, and
 * Dispose detaches the subscriptions it made.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Jaldanex.Guide.Studio.Behavior;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Tools;
using Jaldanex.Guide.Studio.UiLibrary;
using Jaldanex.Guide.Studio.Utilities;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Ui.Misc;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;

using Prism.Commands;
using Prism.Mvvm;

using DragEventArgs = Jaldanex.Guide.Studio.Behavior.DragEventArgs;

namespace Jaldanex.Guide.Studio.Assets.ViewModels {
    internal class AssetComponentViewModel : DockablePartViewModelBase, IAssetComponentViewModel {
        private readonly IProjectContext _projectContext;
        private readonly IAssetLibrary _assetLibrary;
        private readonly IDispatcher _dispatcher;
        private readonly IProcessWrapper _processWrapper;
        private readonly IDragDropController _dragDropController;
        private readonly IAssetLibraryController _assetLibraryController;

        /// <summary>
        /// Holds view models only for the selected folder's files; FilteredAssets is the default
        /// view over it, so visibility and order are applied there rather than here.
        /// </summary>
        private readonly ObservableCollection<AssetViewModel> _assets;
        private AssetFolderViewModel _selectedFolder;

        private string _filterText;

        private ICollectionView _filteredAssets;

        private bool _filterVisibility;
        private AssetViewModel _selectedItem;

        public ICommand StartDragCommand { get; set; }

        public ObservableCollection<AssetFolderViewModel> Folders { get; }

        public IEnumerable<AssetTypeFilterViewModel> AssetTypeFilters { get; }

        public ICollectionView FilteredAssets {
            get => _filteredAssets;
            private set => SetProperty(ref _filteredAssets, value);
        }

        public AssetFolderViewModel SelectedFolder {
            get => _selectedFolder;
            set {
                // Switching folders unhooks the old folder's file handler and clears the list
                // before hooking the new one, so file events from a folder no longer shown cannot
                // add entries; assigning the same value returns early without reloading.
                AssetFolderViewModel oldSelectedFolder = _selectedFolder;

                if (!SetProperty(ref _selectedFolder, value)) {
                    return;
                }

                if (oldSelectedFolder != null) {
                    RemoveFileCollectionHandler(oldSelectedFolder.Folder);
                    _assets.Clear();
                }

                if (_selectedFolder != null) {
                    AddFileCollectionHandler(_selectedFolder.Folder);
                    AddFiles(_selectedFolder.Folder.Files.ToList());
                    RefreshFilteredAssets();
                    SetSelectedItem();
                }
            }
        }

        public string ResourceParentPath => _assetLibrary.ProjectFolderPath;

        public string FilterText {
            get => _filterText;
            set {
                if (!SetProperty(ref _filterText, value)) {
                    return;
                }

                FilterQuery = new FilterQuery(value);
                // The constructor sets FilterText before FilteredAssets exists: from null, the
                // empty string counts as a change, so FilterQuery is built, but SelectedFolder is
                // still null and the refresh that would touch the missing view is skipped.
                if (SelectedFolder != null) {
                    RefreshFilteredAssets();
                    SetSelectedItem();
                }
            }
        }

        public FilterQuery FilterQuery { get; set; }

        public ICommand OpenFolderCommand { get; }

        public bool FilterVisibility {
            get => _filterVisibility;
            set => SetProperty(ref _filterVisibility, value);
        }

        public AssetViewModel SelectedItem {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public AssetComponentViewModel(WorkbenchPartId componentId, IProjectContext projectContext, IAssetLibrary assetLibrary, 
            IDispatcher dispatcher, IProcessWrapper processWrapper, IDragDropController dragDropController, IAssetLibraryController assetLibraryController,
            IEnumerable<IAssetDescription> descriptions, bool filterVisibility = true)
            : base(componentId) {
            _projectContext = projectContext;
            _assetLibrary = assetLibrary;
            _dispatcher = dispatcher;
            _processWrapper = processWrapper;
            _dragDropController = dragDropController;
            _assetLibraryController = assetLibraryController;

            FilterText = string.Empty;
            Title = Resources.Category_Asset;

            Folders = new ObservableCollection<AssetFolderViewModel>();
            _assets = new ObservableCollection<AssetViewModel>();
            FilteredAssets = CollectionViewSource.GetDefaultView(_assets);
            FilteredAssets.Filter += FilterAsset;
            FilteredAssets.SortDescriptions.Add(new SortDescription("Path", ListSortDirection.Ascending));

            AssetTypeFilters = CreateFiltersFromDescriptions(descriptions);

            _assetLibrary.RootFolderChanged += OnRootFolderChanged;
            FilterVisibility = filterVisibility;

            RefreshView();

            StartDragCommand = new DelegateCommand<DragEventArgs>(BeginDrag);
            OpenFolderCommand = new DelegateCommand(OnOpenFolderCommand);
        }

        /// <summary>
        /// Picks the first visible asset when nothing is selected or a text filter is active; with
        /// an empty filter an existing selection is kept and only a change notification is raised.
        /// Example: typing "log" selects the first match, while clearing the text keeps the current
        /// item. When nothing is visible, the first and last cases set the selection to null.
        /// </summary>
        private void SetSelectedItem() {
            AssetViewModel firstFilteredAsset = _filteredAssets.OfType<AssetViewModel>().FirstOrDefault();

            if (SelectedItem == null) {
                SelectedItem = firstFilteredAsset;
                return;
            }

            if (string.IsNullOrEmpty(FilterText)) {
                OnPropertyChanged(() => SelectedItem);
                return;
            }

            SelectedItem = firstFilteredAsset;
        }

        private void RefreshFilteredAssets() {
            void RefreshFilteredItems() => FilteredAssets.Refresh();

            RefreshFilteredItems();
        }

        /// <summary>
        /// Queues RefreshView through the dispatcher's InvokeAsync instead of rebuilding inside the
        /// event raiser.
        /// </summary>
        private void OnRootFolderChanged(object sender, EventArgs e) {
            void RefreshViewAsync() => _dispatcher.InvokeAsync(() => RefreshView());

            RefreshViewAsync();
        }

        private IEnumerable<AssetTypeFilterViewModel> CreateFiltersFromDescriptions(IEnumerable<IAssetDescription> descriptions) {
            return descriptions.Select(CreateAssetTypeFilterViewModel).ToList();
        }

        /// <summary>
        /// Every type filter shares ToggleFilter as its command, so toggling any of them re-runs
        /// FilterAsset over the current list without choosing a new selected item.
        /// </summary>
        private AssetTypeFilterViewModel CreateAssetTypeFilterViewModel(IAssetDescription description) {
            var delegateCommand = new DelegateCommand(ToggleFilter);
            AssetTypeFilterViewModel assetTypeFilterViewModel = new AssetTypeFilterViewModel(description, delegateCommand) { Parent = this };

            return assetTypeFilterViewModel;
        }

        private void ToggleFilter() {
            RefreshFilteredAssets();
        }

        private void AddFolderCollectionHandler(IAssetFolder folder) {
            folder.Folders.CollectionChanged += FoldersChanged;
        }

        private void AddFileCollectionHandler(IAssetFolder folder) {
            folder.Files.CollectionChanged += FilesChanged;
        }

        /// <summary>
        /// Detaches the subfolder handler from every folder Flatten yields, while the file handler
        /// is removed only from the folder passed in, as only the selected folder is given one.
        /// </summary>
        private void RemoveFolderCollectionHandler(IAssetFolder rootFolder) {
            IEnumerable<IAssetFolder> folders = rootFolder.Flatten();

            foreach (IAssetFolder folder in folders) {
                folder.Folders.CollectionChanged -= FoldersChanged;
            }
        }
        
        private void RemoveFileCollectionHandler(IAssetFolder folder) {
            folder.Files.CollectionChanged -= FilesChanged;
        }

        /// <summary>
        /// Add and Remove are applied through the dispatcher; Replace, Move and Reset are ignored,
        /// and any other action value throws. FoldersChanged follows the same rules for subfolders.
        /// </summary>
        private void FilesChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    InvokeUiDispatcher(() => AddFiles(e.NewItems.Cast<IAsset>()));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    InvokeUiDispatcher(() => RemoveFiles(e.OldItems.Cast<IAsset>()));
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void AddFiles(IEnumerable<IAsset> assets) {
            _assets.AddRange(assets.Select(CreateFileViewModel));
        }

        /// <summary>
        /// Assets are matched by their Asset against the removed items and collected into a list
        /// first, so _assets is not changed while it is being enumerated.
        /// </summary>
        private void RemoveFiles(IEnumerable<IAsset> folderFiles) {
            var assetsToRemove = _assets.Where(vm => folderFiles.Contains(vm.Asset)).ToList();
            _assets.RemoveRange(assetsToRemove);
        }

        /// <summary>
        /// Parent is set to this component, which AssetViewModel.AbsolutePath looks for through
        /// FindTypedViewModel.
        /// </summary>
        private AssetViewModel CreateFileViewModel(IAsset file) {
            AssetViewModel assetViewModel = _assetLibraryController.CreateAssetViewModel(file, _projectContext);
            assetViewModel.Parent = this;
            return assetViewModel;
        }

        private void FoldersChanged(object sender, NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    InvokeUiDispatcher(() => AddFolders(e.NewItems.Cast<IAssetFolder>()));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    InvokeUiDispatcher(() => RemoveFolders(e.OldItems.Cast<IAssetFolder>()));
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void AddFolders(IEnumerable<IAssetFolder> folders) {
            AddFolderCollectionHandler(folders);
            Folders.AddRange(folders.Select(CreateAssetFolderViewModel));
        }

        /// <summary>
        /// Handlers are detached first, then the selection is moved off any folder about to go
        /// while its view model is still in Folders, and only then are view models removed and
        /// disposed, which unhooks their PathChanged handlers. The removed set covers everything
        /// Flatten returns for each removed folder, so nested folders go too.
        /// </summary>
        private void RemoveFolders(IEnumerable<IAssetFolder> folders) {
            RemoveCollectionHandlers(folders);
            var removedFolders = folders.SelectMany(folder => folder.Flatten()).ToList();
            var viewModelsToRemove = Folders.Where(folder => removedFolders.Contains(folder.Folder)).ToList();
            CorrectSelectedFolder(viewModelsToRemove);
            Folders.RemoveRange(viewModelsToRemove);
            foreach (AssetFolderViewModel viewModel in viewModelsToRemove) {
                viewModel.Dispose();
            }
        }

        private void InvokeUiDispatcher(Action action) {
            _dispatcher.Invoke(action);
        }

        /// <summary>
        /// Walks up to the nearest ancestor not being removed and selects its view model. Example:
        /// with a/b/c selected and a/b plus a/b/c removed, the walk skips b and lands on a. Past
        /// the root, parent is null and no view model matches, so the selection becomes null;
        /// SingleOrDefault throws if two view models wrap the same folder.
        /// </summary>
        private void CorrectSelectedFolder(ICollection<AssetFolderViewModel> viewModelsToRemove) {
            if (!viewModelsToRemove.Contains(SelectedFolder)) {
                return;
            }

            var parent = SelectedFolder.Folder.Parent;
            while (parent != null && viewModelsToRemove.Any(viewModel => viewModel.Folder == parent)) {
                parent = parent.Parent;
            }

            AssetFolderViewModel folderToSelect = Folders.SingleOrDefault(folderViewModel => folderViewModel.Folder == parent);
            SelectedFolder = folderToSelect;
        }

        private void RemoveCollectionHandlers(IEnumerable<IAssetFolder> folders) {
            foreach (IAssetFolder folder in folders) {
                RemoveCollectionHandlers(folder);
            }
        }

        private void RemoveCollectionHandlers(IAssetFolder folder) {
            RemoveFolderCollectionHandler(folder);
            RemoveFileCollectionHandler(folder);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                foreach (AssetFolderViewModel folder in Folders) {
                    RemoveCollectionHandlers(folder.Folder);
                    folder.Dispose();
                }

                _assetLibrary.RootFolderChanged -= OnRootFolderChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only AssetViewModel items start a drag; their drag data is handed to the drag-drop
        /// controller with every effect allowed.
        /// </summary>
        private void BeginDrag(DragEventArgs args) {
            if (!(args.DragItem is AssetViewModel assetVm)) {
                return;
            }

            var dragData = assetVm.CreateDragData();
            _dragDropController.DoDragDrop(args.Source, dragData, DragDropEffects.All);
        }

        /// <summary>
        /// Path.Combine returns the root folder's Path unchanged if it is rooted; the result is
        /// passed as the argument to explorer.exe.
        /// </summary>
        private void OnOpenFolderCommand() {
            string folderPath = Path.Combine(_assetLibrary.ProjectFolderPath, _assetLibrary.RootFolder.Path);
            _processWrapper.Start("explorer.exe", folderPath);
        }

        /// <summary>
        /// Old folder view models are unhooked and disposed, handlers go on every folder Flatten
        /// returns for the root, and new view models replace the old ones. Select is deferred, so
        /// they are created only when enumerated after Clear. SetSelectedItem runs again because
        /// the setter skips it when no folder exists.
        /// </summary>
        private void RefreshView() {
            foreach (AssetFolderViewModel folder in Folders) {
                RemoveCollectionHandlers(folder.Folder);
                folder.Dispose();
            }

            var flattenedFolders = _assetLibrary.RootFolder.Flatten().ToList();
            AddFolderCollectionHandler(flattenedFolders);

            IEnumerable<AssetFolderViewModel> flattenedFolderViewModels = flattenedFolders.Select(CreateAssetFolderViewModel);

            Folders.Clear();
            Folders.AddRange(flattenedFolderViewModels);

            SelectedFolder = Folders.FirstOrDefault();
            SetSelectedItem();
        }

        private void AddFolderCollectionHandler(IEnumerable<IAssetFolder> folders) {
            foreach (IAssetFolder item in folders) {
                AddFolderCollectionHandler(item);
            }
        }

        private AssetFolderViewModel CreateAssetFolderViewModel(IAssetFolder folder) {
            var assetFolderViewModel = new AssetFolderViewModel(folder) { Parent = this };
            return assetFolderViewModel;
        }

        /// <summary>
        /// An asset shows only if its lowercased path ends with a filter string of some checked
        /// type and its file name passes the text query. Example: with a checked type listing
        /// ".png", "Img/Logo.PNG" becomes "img/logo.png" and passes, then "Logo.PNG" is tested
        /// against FilterQuery. With no type checked every asset is hidden, and filter strings
        /// containing capitals never match.
        /// </summary>
        private bool FilterAsset(object assetViewModel) {
            if (!(assetViewModel is AssetViewModel asset)) {
                return false;
            }

            IEnumerable<IAssetDescription> assetDescriptions = AssetTypeFilters
                .Where(p => p.IsChecked)
                .Select(w => w.AssetDescription);

            List<string> selectedAssets = assetDescriptions
                .SelectMany(selectedDescription => selectedDescription.Filters)
                .ToList();

            bool isAllowedType = selectedAssets.Any(filter => asset.Path.ToLower().EndsWith(filter));

            if (!isAllowedType) {
                return false;
            }

            return FilterUtils.Filter(System.IO.Path.GetFileName(asset.Path), FilterQuery);
        }
    }
}
