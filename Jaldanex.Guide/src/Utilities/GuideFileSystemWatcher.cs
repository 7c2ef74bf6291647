/*
 * Wraps a FileSystemWatcher behind IFileSystemWatcher, forwarding its five events with this
 * wrapper as the sender, and exposes path, filter, start and stop.
 */
using System;
using System.IO;

namespace Jaldanex.Guide.Utilities
{
    /// <summary>
    /// <see cref="IFileSystemWatcher"/> over the framework's <see cref="FileSystemWatcher"/>.
    /// </summary>
    public sealed class GuideFileSystemWatcher : IFileSystemWatcher
    {
        private readonly FileSystemWatcher _watcher;

        public GuideFileSystemWatcher(string path, bool includeSubdirectories)
        {
            _watcher = new FileSystemWatcher(path) { IncludeSubdirectories = includeSubdirectories };
            // Each handler re-raises the event with this as the sender, so subscribers see the
            // wrapper, not the inner watcher; an event with no subscriber is dropped.
            _watcher.Created += (s, e) => Created?.Invoke(this, e);
            _watcher.Deleted += (s, e) => Deleted?.Invoke(this, e);
            _watcher.Changed += (s, e) => Changed?.Invoke(this, e);
            _watcher.Renamed += (s, e) => Renamed?.Invoke(this, e);
            _watcher.Error += (s, e) => Error?.Invoke(this, e);
        }

        public string Path { get => _watcher.Path; set => _watcher.Path = value; }

        public string Filter { get => _watcher.Filter; set => _watcher.Filter = value; }

        public event EventHandler<FileSystemEventArgs> Created;
        public event EventHandler<FileSystemEventArgs> Deleted;
        public event EventHandler<FileSystemEventArgs> Changed;
        public event EventHandler<RenamedEventArgs> Renamed;
        public event EventHandler<ErrorEventArgs> Error;

        public void Start()
        {
            // The watcher reports nothing until it is started, and Stop pauses it without changing
            // the path or the filter.
            _watcher.EnableRaisingEvents = true;
        }

        public void Stop()
        {
            _watcher.EnableRaisingEvents = false;
        }

        public void Dispose()
        {
            // Disposing the inner watcher stops all notifications and frees its operating-system
            // handle.
            _watcher.Dispose();
        }
    }
}
