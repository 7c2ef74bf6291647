/*
 * Acts as the main window's view model, created once per container and shared. Its title follows
 * the model service's loaded model, and it keeps the collection of docked panels. It subscribes to
 * the watch-list changes of panels as they come and go, so the export-all command's enabled state
 * stays current. Loading runs in a set order: reload the recent configurations, close all panels,
 * load the docking layout (the model's own or the default), then restore each persistent panel's
 * state and the shell window's state from the stored data. Saving happens only while a model is
 * loaded: it writes the layout for the model path first, then builds and saves a fresh state
 * collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Monitor.Ui.Shell.Views;
using Jaldanex.Guide.Monitor.Ui.Watchlist;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Ui.Controls;
using Jaldanex.Guide.Ui.Controller;
using Jaldanex.Guide.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Utilities;
using Jaldanex.Guide.Ui.ViewModels;
using Prism.Commands;

namespace Jaldanex.Guide.Monitor.Ui.Shell.ViewModels
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IShellViewModel))]
    [ViewType(typeof(ShellView))]
    internal class ShellViewModel : WindowViewModel, IShellViewModel
    {
        /// <summary>
        /// Used alone when no model is loaded and as the suffix after the model name otherwise.
        /// </summary>
        internal const string EB_GUIDE_MONITOR_TITLE = "EB GUIDE Monitor";

        /// <summary>
        /// Language the user chose
        /// </summary>
        public string SelectedUiLanguage => _settingsService.UiLanguage();

        private readonly IDockableWindowController _dockController;
        private readonly IPersistencyService _persistencyService;
        private readonly IPersistentWatchlistController _persistentWatchlistController;
        private readonly IModelService _modelService;
        private readonly ISettingsService _settingsService;
        private readonly IShellWindowPositioner _shellViewPositioner;
        private readonly IConfigurationController _configurationController;

        public ICommand RestoreDockableComponentCommand { get; }
        public ICommand SavePersistentStateCommand { get; }
        public ICommand LoadPersistentStateCommand { get; }

        /// <summary>
        /// Kept as a DelegateCommand so RaiseCanExecuteChanged can be called; the setter stores the
        /// value through an "as" cast, so only a DelegateCommand is kept.
        /// </summary>
        private DelegateCommand _exportAllWatchLists;
        public ICommand ExportAllWatchLists
        {
            get => _exportAllWatchLists;
            private set => _exportAllWatchLists = value as DelegateCommand;
        }

        public IEnumerable<IMenuItemViewModel> Menus { get; }

        public ObservableCollection<IDockableWindowViewModel> DockableWindowViewModels { get; }

        public IEnumerable<IGlobalApplicationCommand> MonitorCommands { get; }

        /// <summary>
        /// Assigned from outside; LoadDefaultLayout, LoadLayoutForModel, SaveLayoutForModel and
        /// ResetToDefaultLayout all dereference it, so it must be set before any load or save runs.
        /// </summary>
        public IDockingLayoutPersistency DockingPersistency { get; set; }

        public IDockingLayout DockingLayout { get; set; }

        public IDockableWindowViewModel ActiveDockableComponent
        {
            get => _activeDockableComponent;
            set => SetProperty(ref _activeDockableComponent, value);
        }

        public ObservableCollection<IMenuItemViewModel> RecentConfigurations { get; }

        public IEnumerable<IMenuItemViewModel> DockableMenuItems { get; }

        public IFileService FileService { get; }

        private string _title = EB_GUIDE_MONITOR_TITLE;
        private IDockableWindowViewModel _activeDockableComponent;

        public string Title
        {
            get => _title;
            private set => SetProperty(ref _title, value);
        }

        public IToastNotifier ToastNotifier { get; }

        public ToastNotificationArea ToastNotificationArea { get; }

        /// <summary>
        /// The model subscription comes before the title update, and the collection handler is
        /// attached only after the collections exist, so panels added later are tracked from their
        /// first insertion.
        /// </summary>
        [ImportingConstructor]
        public ShellViewModel(
            IDockableWindowController dockController,
            IMenuFactory menuFactory,
            IFileService fileService,
            IModelService modelService,
            ISettingsService settingsService,
            IShellWindowPositioner shellViewPositioner,
            IPersistencyService persistency,
            IPersistentWatchlistController persistentwatchlistController,
            IConfigurationControllerFactory configurationControllerFactory,
            [ImportMany]IEnumerable<IGlobalApplicationCommand> commands)
        {
            _dockController = dockController;
            _persistencyService = persistency;
            _persistentWatchlistController = persistentwatchlistController;

            _modelService = modelService;
            _settingsService = settingsService;
            _shellViewPositioner = shellViewPositioner;

            _modelService.ModelUpdated += OnModelUpdated;

            FileService = fileService;
            MonitorCommands = commands;

            SavePersistentStateCommand =
                new DelegateCommand(SavePersistentState);

            LoadPersistentStateCommand =
                new DelegateCommand(LoadPersistentState);

            RestoreDockableComponentCommand = new DelegateCommand<DockableWindowProperties>(
                RestoreDockableViewModel);

            // We cannot pass in the "this" as a reference since the constructor has not been finished yet. To circumvent this we use a factory
            _configurationController = configurationControllerFactory.CreateController(this);

            DockableWindowViewModels = new ObservableCollection<IDockableWindowViewModel>();
            DockableMenuItems = new ObservableCollection<IMenuItemViewModel>();
            RecentConfigurations = new ObservableCollection<IMenuItemViewModel>();
            // The predicate CanExportAllWatchlists is re-queried only when RaiseCanExecuteChanged
            // is called on this command.
            ExportAllWatchLists = new DelegateCommand(ExportWatchLists, CanExportAllWatchlists);

            Menus = menuFactory.CreateMenu("shell-menubar", this);
            DockableMenuItems = menuFactory.CreateMenu("docking-menu", this);

            // The notification area gets this view model as its parent, and the notifier created
            // next posts into that single area.
            ToastNotificationArea = new ToastNotificationArea
                                    {
                                        Parent = this
                                    };
            ToastNotifier = new MultipleToastNotifier(ToastNotificationArea);

            DockableWindowViewModels.CollectionChanged += DockableWindowViewModelsOnCollectionChanged;

            UpdateMonitorTitle();
        }

        /// <summary>
        /// Added panels whose content is a watch list get their change event hooked so the export
        /// command re-evaluates itself. Removed ones are unhooked and trigger one re-evaluation,
        /// because the removed list may have been the only exportable one. A Clear raises a Reset
        /// that carries no OldItems, so clearing never reaches the second branch.
        /// </summary>
        private void DockableWindowViewModelsOnCollectionChanged(object sender,
                                                                 NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (IDockableWindowViewModel viewModel in notifyCollectionChangedEventArgs.NewItems)
                {
                    if (viewModel.Content is IWatchlistPersistency watchlistPersistency)
                    {
                        watchlistPersistency.WatchlistChanged += RaiseExportAllWatchListCanExecuteChanged;
                    }
                }
            }
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (IDockableWindowViewModel viewModel in notifyCollectionChangedEventArgs.OldItems)
                {
                    if (viewModel.Content is IWatchlistPersistency watchlistPersistency)
                    {
                        watchlistPersistency.WatchlistChanged -= RaiseExportAllWatchListCanExecuteChanged;
                        // Both arguments are ignored by the handler, so nulls are enough here.
                        RaiseExportAllWatchListCanExecuteChanged(null, null);
                    }
                }
            }
        }

        private void OnModelUpdated(object sender, EventArgs e)
        {
            UpdateMonitorTitle();
        }

        /// <summary>
        /// For example, a loaded model named "Demo" gives "Demo - " followed by the title constant;
        /// with no model, the plain constant is shown.
        /// </summary>
        private void UpdateMonitorTitle()
        {
            if (_modelService.ModelIsLoaded)
            {
                Title = _modelService.Model.ModelName + " - " + EB_GUIDE_MONITOR_TITLE;
            }
            else
            {
                Title = EB_GUIDE_MONITOR_TITLE;
            }
        }

        public void LoadMonitorConfiguration()
        {
            _configurationController.LoadMonitorConfiguration();
        }

        private void RaiseExportAllWatchListCanExecuteChanged(object obj, EventArgs args)
        {
            _exportAllWatchLists.RaiseCanExecuteChanged();
        }

        private void RestoreDockableViewModel(DockableWindowProperties properties)
        {
            _dockController.CreateDockableComponent(this, properties);
        }

        /// <summary>
        /// Returns at the first panel whose watch list can export. An empty panel collection gives
        /// false, which leaves the export command disabled.
        /// </summary>
        private bool CanExportAllWatchlists()
        {
            foreach (IDockableWindowViewModel viewModel in DockableWindowViewModels)
            {
                if (viewModel.Content is IWatchlistPersistency watchlistPersistency
                   && watchlistPersistency.CanExport())
                {
                    return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Every panel is disposed before the collection is cleared; clearing inside the loop would
        /// invalidate the enumerator.
        /// </summary>
        public void CloseAllComponents()
        {
            foreach (var item in DockableWindowViewModels)
            {
                item.Dispose();
            }
            DockableWindowViewModels.Clear();
        }

        /// <summary>
        /// After the panels are emptied, the docking persistency builds the default arrangement.
        /// </summary>
        public void LoadDefaultLayout()
        {
            foreach (var item in DockableWindowViewModels)
            {
                item.Dispose();
            }
            DockableWindowViewModels.Clear();
            DockingPersistency.LoadDefaultLayout();
        }

        public void LoadPersistency()
        {
            LoadPersistentState();
        }

        /// <summary>
        /// The layout must be loaded before state is restored, because GetPersistentObjects reads
        /// the panels that the layout has just recreated.
        /// </summary>
        private void LoadPersistentState()
        {
            _configurationController.ReloadRecentConfigurations();

            LoadLayoutForModel();

            // Loaded once and shared by every RestoreState call below; each object picks its entry
            // by its Id.
            PersistentItemCollection persistenItemState = _persistencyService.LoadData();

            IEnumerable<PersistencyObject> persistentObjects = GetPersistentObjects();

            foreach (PersistencyObject persistentObject in persistentObjects)
            {
                _persistencyService.RestoreState(persistentObject.Id,
                                                 persistentObject.Persistency,
                                                 persistenItemState);
            }
        }

        /// <summary>
        /// Closing first means the layout loads into an empty collection. Without a model,
        /// LoadDefaultLayout runs and repeats the dispose-and-clear on the already empty
        /// collection.
        /// </summary>
        private void LoadLayoutForModel()
        {
            CloseAllComponents();

            if (_modelService.ModelIsLoaded)
            {
                var modelpath = _modelService.ModelPath;
                DockingPersistency.LoadLayout(FileService, modelpath);
            }
            else
            {
                LoadDefaultLayout();
            }
        }

        public void SavePersistency()
        {
            SavePersistentState();
        }

        /// <summary>
        /// Without a loaded model nothing is written, neither layout nor state, since the layout is
        /// stored per model path.
        /// </summary>
        private void SavePersistentState()
        {
            if (!_modelService.ModelIsLoaded)
            {
                return;
            }

            SaveLayoutForModel();

            // A new collection is built on every save and filled only from the current panels and
            // the shell entry, then handed to SaveData as a whole.
            PersistentItemCollection persistenItemState = new PersistentItemCollection();

            IEnumerable<PersistencyObject> persistentObjects = GetPersistentObjects();

            foreach (PersistencyObject persistentObject in persistentObjects)
            {
                _persistencyService.CreateState(persistentObject.Id,
                                                persistentObject.Persistency,
                                                persistenItemState);
            }

            _persistencyService.SaveData(persistenItemState);
        }

        /// <summary>
        /// Only panels whose content implements IPersistency take part, each keyed by its
        /// ContentId; the shell's window state is always appended under "Shell". For example, three
        /// panels of which one is persistent give two entries. Duplicate ContentIds are not
        /// filtered here.
        /// </summary>
        private IEnumerable<PersistencyObject> GetPersistentObjects()
        {
            List<PersistencyObject> persistentObjects = DockableWindowViewModels.Where(
                                                                                       model => model.Content is IPersistency)
                .Select(model => new PersistencyObject(model.ContentId, model.Content as IPersistency))
                .ToList();

            persistentObjects.Add(new PersistencyObject("Shell", new ShellViewModelPersistency(_shellViewPositioner)));

            return persistentObjects;
        }

        private void SaveLayoutForModel()
        {
            var modelpath = _modelService.ModelPath;
            DockingPersistency.SaveLayout(FileService, modelpath);
        }

        /// <summary>
        /// The watch-list controller receives this shell and the dock controller, so imported lists
        /// can be opened as new panels.
        /// </summary>
        public void ImportWatchList()
        {
            _persistentWatchlistController.ImportWatchList(this, _dockController);
        }

        private void ExportWatchLists()
        {
            _persistentWatchlistController.ExportAllWatchLists(DockableWindowViewModels);
        }

        /// <summary>
        /// Does the same as LoadDefaultLayout, then re-evaluates the export command itself. Clear
        /// produces a Reset that does not pass through the removed-items branch, so nothing else
        /// would refresh the command.
        /// </summary>
        public void ResetToDefaultLayout()
        {
            foreach (var item in DockableWindowViewModels)
            {
                item.Dispose();
            }
            DockableWindowViewModels.Clear();
            DockingPersistency.LoadDefaultLayout();
            _exportAllWatchLists.RaiseCanExecuteChanged();
        }
    }
}
