/*
 * Watches one script file through a watcher from IFileService and forwards its change, deletion
 * and rename events to caller-supplied callbacks. InitializeAutoRefresh must run first, because
 * the Register methods and Start use the watcher it creates. A change event passes only if the
 * file's write time differs from the one last seen. A rename retargets the watcher, and Stop
 * unsubscribes, stops and disposes it.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// NonShared gives each importer its own instance, so two watched files never share a watcher,
    /// callbacks or last-seen write time.
    /// </summary>
    [PartCreationPolicy ( CreationPolicy.NonShared )]
    [Export ( typeof ( IRefreshWatcherInstructor ) )]
    internal class RefreshWatcherInstructor : IRefreshWatcherInstructor
    {
        private IFileSystemWatcher _refreshWatcher;
        private readonly IFileService _fileService;
        private Action<string> _changedInstruction;
        private Action<string> _deletionInstruction;
        private Action<string, string> _renamedInstruction;
        /// <summary>
        /// Last write time seen by the change handler; starting at MinValue lets the first change
        /// to an existing file pass.
        /// </summary>
        private DateTime _lastRead = DateTime.MinValue;

        [ImportingConstructor]
        public RefreshWatcherInstructor ( IFileService fileService )
        {
            _fileService = fileService;
        }

        public void InitializeAutoRefresh ( string file )
        {
            _refreshWatcher = _fileService.CreateWatcher ( Path.GetDirectoryName ( file ), false );
            SetWatcherDetails ( file );
        }

        public void RegisterChangeInstruction ( Action<string> changedInstruction )
        {
            _changedInstruction = changedInstruction;
            _refreshWatcher.Changed += RefreshWatcherOnChanged;
        }

        public void RegisterDeletionInstruction ( Action<string> deletionInstruction )
        {
            _deletionInstruction = deletionInstruction;
            _refreshWatcher.Deleted += RefreshWatcherOnDeleted;
        }

        public void RegisterRenameInstruction ( Action<string, string> renamedInstruction )
        {
            _renamedInstruction = renamedInstruction;
            _refreshWatcher.Renamed += RefreshWatcherOnRenamed;
        }

        public void Start ()
        {
            _refreshWatcher.Start ();
        }
        
        public void Stop ()
        {
            // Does nothing if InitializeAutoRefresh never ran.
            if ( _refreshWatcher != null )
            {
                UnregisterEvents ();
                _refreshWatcher.Stop ();
                ( (IDisposable) _refreshWatcher ).Dispose ();
            }
        }

        private void UnregisterEvents ()
        {
            _refreshWatcher.Changed -= RefreshWatcherOnChanged;
            _refreshWatcher.Renamed -= RefreshWatcherOnRenamed;
            _refreshWatcher.Deleted -= RefreshWatcherOnDeleted;
        }

        private void RefreshWatcherOnChanged ( object sender, FileSystemEventArgs args )
        {
            ExecuteIfNewer ( args.FullPath, x => _changedInstruction.Invoke ( args.FullPath ) );
        }

        private void RefreshWatcherOnDeleted (object sender, FileSystemEventArgs args)
        {
            _deletionInstruction.Invoke ( args.FullPath );
        }

        private void RefreshWatcherOnRenamed ( object sender, RenamedEventArgs args )
        {
            _renamedInstruction.Invoke ( args.OldFullPath, args.FullPath );
            // Without retargeting, the filter would keep the old name and miss later events for
            // the renamed file.
            SetWatcherDetails ( args.FullPath );
        }

        private void SetWatcherDetails ( string file )
        {
            // The directory becomes the path and the file name the filter, so other files in the
            // folder raise no events.
            _refreshWatcher.Path = Path.GetDirectoryName ( file );
            _refreshWatcher.Filter = Path.GetFileName ( file );
        }

        private void ExecuteIfNewer ( string eventFile, Action<string> instruction )
        {    
            var valid = ValidateWriteTime ( eventFile );

            if ( valid )
            {
                instruction.Invoke ( eventFile );
            }
        }

        private bool ValidateWriteTime (string fileFromEvent)
        {
            var lastWrite = File.GetLastWriteTime ( fileFromEvent );

            // Any different write time counts, earlier or later. Example: if one save raises two
            // Changed events that both read time T, the callback runs once; a later save at time U
            // runs it again.
            if ( lastWrite != _lastRead )
            {
                _lastRead = lastWrite;
                return true;
            }

            return false;
        }
    }
}
