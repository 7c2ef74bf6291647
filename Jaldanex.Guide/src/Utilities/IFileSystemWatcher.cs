using System;
using System.IO;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// Provides access to individual file system watcher instances
    /// in a platform independent way
    /// </summary>
    public interface IFileSystemWatcher : IDisposable
    {
        /// <summary>
        /// Creates new watcher instance
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the current watcher instance
        /// </summary>
        void Stop();

        /// <summary>
        /// The path the watcher instance is targeting
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// The filter pattern the watcher is checking against
        /// </summary>
        string Filter { get; set; }

        /// <summary>
        /// Event raised when a matching file or directory has
        /// been created in the observed location
        /// </summary>
        event EventHandler<FileSystemEventArgs> Created;

        /// <summary>
        /// Event raised when a matching file or directory has
        /// been deleted in the observed location
        /// </summary>
        event EventHandler<FileSystemEventArgs> Deleted;

        /// <summary>
        /// Event raised when a matching file or directory has
        /// been changed in the observed location
        /// </summary>
        event EventHandler<FileSystemEventArgs> Changed;

        /// <summary>
        /// Event raised when a matching file or directory has
        /// been renamed in the observed location
        /// </summary>
        event EventHandler<RenamedEventArgs> Renamed;

        /// <summary>
        /// Event raised when an error has been encountered while performing
        /// file system operations
        /// </summary>
        event EventHandler<ErrorEventArgs> Error;
    }
}
