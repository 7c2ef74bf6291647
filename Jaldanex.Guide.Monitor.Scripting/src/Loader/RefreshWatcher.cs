namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    using System;
    using System.ComponentModel.Composition;
    using System.IO;

    using Jaldanex.Guide.Utilities;

    /// <summary>
    /// This class facilitates watching for changes on the file in order to perform an auto refresh.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IRefreshWatcher))]
    internal class RefreshWatcher : IRefreshWatcher
    {
        /// <summary>
        /// The current instance of file service.
        /// </summary>
        private readonly IFileService _fileService;

        /// <summary>
        /// Used to watch for file changes.
        /// </summary>
        private IFileSystemWatcher _refreshWatcher;

        /// <summary>
        /// Delegate for handling changes.
        /// </summary>
        private Action<string> _changedInstruction;

        /// <summary>
        /// Delegate for handling deletions.
        /// </summary>
        private Action<string> _deletionInstruction;

        /// <summary>
        /// Delegate for handling renaming.
        /// </summary>
        private Action<string, string> _renamedInstruction;

        /// <summary>
        /// Constructor for RefreshWatcher.
        /// </summary>
        /// <param name="fileService">The FileService reference.</param>
        [ImportingConstructor]
        public RefreshWatcher(IFileService fileService)
        {
            this._fileService = fileService;
        }

        /// <summary>
        /// Initialize RefreshWatcher with default file that is watched.
        /// </summary>
        /// <param name="file">File that should be watched.</param>
        public void InitializeAutoRefresh(string file)
        {
            this._refreshWatcher = this._fileService.CreateWatcher(Path.GetDirectoryName(file), false);
            this.SetWatcherDetails(file);
        }

        /// <summary>
        /// Registers the to be executed instruction on file changed.
        /// </summary>
        /// <param name="changedInstruction">To be executed change instruction.</param>
        public void RegisterChangeInstruction(Action<string> changedInstruction)
        {
            this._changedInstruction = changedInstruction;
            this._refreshWatcher.Changed += this.RefreshWatcherOnChanged;
        }

        /// <summary>
        /// Registers the to be executed instruction on file deleted.
        /// </summary>
        /// <param name="deletionInstruction">To be executed delete instruction.</param>
        public void RegisterDeletionInstruction(Action<string> deletionInstruction)
        {
            this._deletionInstruction = deletionInstruction;
            this._refreshWatcher.Deleted += this.RefreshWatcherOnDeleted;
        }

        /// <summary>
        /// Registers the to be executed instruction on file renamed.
        /// </summary>
        /// <param name="renamedInstruction">To be executed rename instruction.</param>
        public void RegisterRenameInstruction(Action<string, string> renamedInstruction)
        {
            this._renamedInstruction = renamedInstruction;
            this._refreshWatcher.Renamed += this.RefreshWatcherOnRenamed;
        }

        /// <summary>
        /// Start the watching activity.
        /// </summary>
        public void Start()
        {
            this._refreshWatcher.Start();
        }

        /// <summary>
        /// Stop the watching activity.
        /// </summary>
        public void Stop()
        {
            if (this._refreshWatcher != null)
            {
                this.UnregisterEvents();
                this._refreshWatcher.Stop();
                this._refreshWatcher.Dispose();
                this._refreshWatcher = null;
            }
        }

        /// <summary>
        /// Unregisters from the change, rename and delete events of the watcher.
        /// </summary>
        private void UnregisterEvents()
        {
            this._refreshWatcher.Changed -= this.RefreshWatcherOnChanged;
            this._refreshWatcher.Renamed -= this.RefreshWatcherOnRenamed;
            this._refreshWatcher.Deleted -= this.RefreshWatcherOnDeleted;
        }

        /// <summary>
        /// Handles the file changed event.
        /// </summary>
        /// <param name="sender">Sender that called event.</param>
        /// <param name="args">Arguments with file information.</param>
        private void RefreshWatcherOnChanged(object sender, FileSystemEventArgs args)
        {
            this._changedInstruction.Invoke(args.FullPath);
        }

        /// <summary>
        /// Handles the file deleted event.
        /// </summary>
        /// <param name="sender">Sender that called event.</param>
        /// <param name="args">Arguments with file information.</param>
        private void RefreshWatcherOnDeleted(object sender, FileSystemEventArgs args)
        {
            this._deletionInstruction.Invoke(args.FullPath);
        }

        /// <summary>
        /// Handles the file renamed event.
        /// </summary>
        /// <param name="sender">Sender that called event.</param>
        /// <param name="args">Arguments with file information.</param>
        private void RefreshWatcherOnRenamed(object sender, RenamedEventArgs args)
        {
            this._renamedInstruction.Invoke(args.OldFullPath, args.FullPath);
        }

        /// <summary>
        /// Assigns the main details for watching.
        /// </summary>
        /// <param name="file">Corresponding details of file.</param>
        private void SetWatcherDetails(string file)
        {
            this._refreshWatcher.Path = Path.GetDirectoryName(file);
            this._refreshWatcher.Filter = Path.GetFileName(file);
        }
   }
}
