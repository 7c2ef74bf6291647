/*
 * Exports watchlist tabs to XML files and imports them back as new docked tabs. On export, each
 * chosen component's persistent state object is XML-serialised into an element under its id, and
 * the injected serializer writes the collected items to the file. On import, the file is read
 * back, a tab with a fresh unique id is created for each item, and each tab restores its state
 * from its element. Items reported through AddMissingWatchListItem during an import are logged,
 * and they make the final info dialog name the log file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Dialog;
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Monitor.Ui.Persistency;
using Jaldanex.Guide.Monitor.Ui.Shell.ViewModels;
using Jaldanex.Guide.Utilities;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace Jaldanex.Guide.Monitor.Ui.Watchlist
{
    /// <summary>
    /// Exports and import of persistent data of a watchlist.
    /// </summary>
    [Export(typeof(IPersistentWatchlistController))]
    internal class PersistenWatchlistController : IPersistentWatchlistController
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(PersistencyService));

        private const string FILE_FILTER_XML = "XML Text file (*.xml)|*.xml";
        private readonly IFileService _fileService;
        private readonly IModelService _modelService;
        private readonly IMonitorDialog _monitorDialog;
        private readonly IPersistencySerializer<PersistentItemCollection> _serializer;

        /// <summary>
        /// This flag is reset at the start of each import and set by AddMissingWatchListItem;
        /// ShowInfoDialog reads it to choose the message.
        /// </summary>
        private bool _missingWachlistItemsFound;

        [ImportingConstructor]
        public PersistenWatchlistController(
            IFileService fileService,
            IModelService modelService,
            IPersistencySerializer<PersistentItemCollection> serializer,
            IMonitorDialog monitorDialog)
        {
            _monitorDialog = monitorDialog;
            _fileService = fileService;
            _modelService = modelService;
            _serializer = serializer;
        }

        private void ExportToFile(PersistentItemCollection persistentData, string filePath)
        {
            // When no model is loaded, export returns silently without writing a file, whereas
            // import throws.
            if (!_modelService.ModelIsLoaded)
            {
                return;
            }

            // The stream is disposed whether serialising finishes or throws.
            using (Stream dataStream = _fileService.CreateNewFileStream(filePath))
            {
                _serializer.Serialize(persistentData, dataStream);
            }
        }

        private PersistentItemCollection ImportWatchlist(string filePath)
        {
            if (!_modelService.ModelIsLoaded)
            {
                throw new WatchlistException(Resources.NoModelLoaded);
            }

            if (!_fileService.FileExists(filePath))
            {
                throw new WatchlistException(Resources.FileNotFound);
            }

            try
            {
                // The file is opened read-only with FileShare.None, so no other handle can open it
                // while it is being read.
                using (Stream fileStream = _fileService.OpenExistingFileStream(
                           filePath, FileAccess.Read, FileShare.None))
                {
                    return _serializer.Deserialize(fileStream);
                }
            }
            catch
            {
                // Any read or deserialise failure, whatever its type, becomes a WatchlistException
                // with the wrong-format message, and ImportWatchList shows that message.
                throw new WatchlistException(Resources.WrongFileFormat);
            }
        }

        private void ExportWatchList(string id, IPersistency source, string filePath)
        {
            PersistentItemCollection persistentData = new PersistentItemCollection();
            CreateState(id, source, persistentData);
            ExportToFile(persistentData, filePath);
        }


        /// <summary>
        /// An XmlSerializer built for the runtime type of the state object writes it into an
        /// in-memory XDocument. The root element then becomes the item's Data, so each component's
        /// state is stored as a self-contained XML fragment.
        /// </summary>
        private void CreateState(string id, IPersistency source, PersistentItemCollection persistentData)
        {
            object data = source.CreatePersistentState();
            XDocument xdoc = new XDocument();

            using (XmlWriter xdocWriter = xdoc.CreateWriter())
            {
                XmlSerializer serializer = new XmlSerializer(data.GetType());
                serializer.Serialize(xdocWriter, data);
            }

            PersistentComponentItem item = new PersistentComponentItem
            {
                Id = id,
                Data = xdoc.Root
            };
            persistentData.AddItem(item);
        }
        
        private void ExportWatchLists(PersistentItemCollection persistentData, string filePath)
        {
            ExportToFile(persistentData, filePath);
        }

        /// <summary>
        /// Opens a file dialog, import the selected file and restore watchlists.
        /// </summary>
        /// <param name="shellViewModel">The view that contains the dockable tabs.</param>
        /// <param name="dockController">The dockable tab controller.</param>
        public void ImportWatchList(IShellViewModel shellViewModel, IDockableWindowController dockController)
        {
            // The flag is cleared first, so missing items from an earlier import do not change
            // this import's message.
            _missingWachlistItemsFound = false;

            var fileResult = _monitorDialog.OpenFileDialog(Resources.ImportWatchlistFileDialogTitle,
                Resources.WatchlistImportFileFilter);

            if (fileResult.Success)
            {
                try
                {
                    var xml = ImportWatchlist(fileResult.FileName);
                    CreateComponents(shellViewModel, dockController, xml);
                }
                catch (WatchlistException ex)
                {
                    _monitorDialog.ShowError(this, Resources.NoWatchListLoadedDialogTitle,
                        ex.Message);
                    return;
                }
                catch (Exception)
                {
                    _monitorDialog.ShowError(this, Resources.NoWatchListLoadedDialogTitle,
                        Resources.WrongFileFormat);
                    return;
                }
                // This is reached only when no exception escaped, because both catch blocks
                // return.
                ShowInfoDialog();
            }
        }

        private void CreateComponents(IShellViewModel shellViewModel, IDockableWindowController dockController,
            PersistentItemCollection persistentItemCollection)
        {
            foreach (var item in persistentItemCollection.Items)
            {
                bool makeActive = false;
                // A new GUID is appended so an imported tab's id never clashes with an existing
                // one; for example, "Watchlist" becomes "Watchlist_" plus a GUID. item.Id is
                // overwritten as well, so the stored item carries the same id that is given to the
                // new tab.
                string id = $"{item.Id}_{Guid.NewGuid().ToString()}";
                item.Id = id;
                // Only the first item in the collection makes its tab the active one.
                if (item.Equals(persistentItemCollection.Items.First()))
                {
                    makeActive = true;
                }

                DockableWindowProperties properties = new DockableWindowProperties(null, id);

                var viewModel = dockController.CreateDockableComponent(shellViewModel, properties);

                if (makeActive)
                {
                    shellViewModel.ActiveDockableComponent = properties.Content;
                }

                // The cast assumes each created component implements IPersistency. One that does
                // not throws here, and ImportWatchList reports that as a wrong file format.
                RestoreState(viewModel.ContentId, (IPersistency)viewModel.Content,
                    persistentItemCollection);
            }
        }

        private void ShowInfoDialog()
        {
            var message = Resources.WatchlistImportSucceedMessage;
            if (_missingWachlistItemsFound)
            {
                // The dialog looks up the first FileAppender on the log4net root logger to tell
                // the user where the missing items were logged. If none is configured, an empty
                // path is put into the message.
                Hierarchy hierarchyRepository = log4net.LogManager.GetRepository() as Hierarchy;

                var problemSpottingAppender = hierarchyRepository?.Root.Appenders.OfType<FileAppender>().FirstOrDefault();

                var filePath = problemSpottingAppender != null ? problemSpottingAppender.File : string.Empty;

                message = string.Format(Resources.WatchlistImportMissingItems, filePath);
            }

            _monitorDialog.ShowInfo(this, Resources.WatchlistImportSucceedTitle, message);
        }

        /// <summary>
        /// Opens a file dialog, gather the dockable watchlists and exports them to a selected file.
        /// </summary>
        /// <param name="dockableComponents">The dockable components collection.</param>
        public void ExportAllWatchLists(ICollection<IDockableWindowViewModel> dockableComponents)
        {
            var fileResult = _monitorDialog.SaveFileDialog(
                Resources.ExportWatchlistsFileDialogTitle, "AllWatchlistItems.xml", FILE_FILTER_XML);

            if (!fileResult.Success)
            {
                return;
            }

            string filePath = fileResult.FileName;
            PersistentItemCollection persistentData = new PersistentItemCollection();

            foreach (var singleDockableComponent in dockableComponents)
            {
                // A component is saved only if it is an IPersistency and also an
                // IWatchlistPersistency whose CanExport returns true. It is stored under its
                // BaseContentId.
                if (singleDockableComponent.Content is IPersistency persistency)
                {
                    var exportcheck = singleDockableComponent.Content as IWatchlistPersistency;
                    if (exportcheck is IWatchlistPersistency wp && wp.CanExport())
                    {
                        CreateState(singleDockableComponent.BaseContentId, persistency, persistentData);
                    }
                }
            }

            // If a model is loaded, the file is written even when no component qualified, which
            // gives an empty collection.
            ExportWatchLists(persistentData, filePath);
        }

        private void RestoreState(string id, IPersistency target, PersistentItemCollection persistentData)
        {
            PersistentComponentItem item = persistentData.FindItem(id);

            // A missing item, or one without data, leaves the target unchanged and is only logged
            // at debug level.
            if (item == null || item.Data == null)
            {
                Logger.Debug($"No persistent data found for id: {id}");
                return;
            }

            // The target's DataType must match the XML written from the exporting component's
            // state type, otherwise XmlSerializer throws while deserialising.
            XmlSerializer serializer = new XmlSerializer(target.DataType);

            using (XmlReader reader = item.Data.CreateReader())
            {
                var data = serializer.Deserialize(reader);
                target.RestorePersistentState(data);
            }
        }

        public void ExportDisplayedItemsToFile(string defaultFileName, string dialogTitle,
            Persistency.IPersistency viewModel, string contentId)
        {
            var fileResult = _monitorDialog.SaveFileDialog(dialogTitle, defaultFileName, FILE_FILTER_XML);

            if (!fileResult.Success)
            {
                return;
            }

            string filePath = fileResult.FileName;
            // Only this one component is exported, under the given contentId.
            ExportWatchList(contentId, viewModel, filePath);
        }

        /// <summary>
        /// When importing a watchlist and one or more items can not be imported they are logged.
        /// </summary>
        /// <param name="componentName">The component name.</param>
        /// <param name="itemName">The name of the item.</param>
        public void AddMissingWatchListItem(string componentName, string itemName)
        {
            // This is logged at error level, and the flag then switches the import's success
            // message to the missing-items version.
            string problemMessage = $"{componentName} not found : {itemName}";
            Logger.Error(problemMessage);
            _missingWachlistItemsFound = true;
        }
    }
}
