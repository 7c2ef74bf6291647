using System;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    /// <summary>
    /// Interface that encapsulates the functionality of watching a file and automatically reloading it after detecting a change.
    /// </summary>
    internal interface IRefreshWatcher
    {
        /// <summary>
        /// Initializes a new file watcher for a certain file to enable auto refresh dependant on implementation.
        /// </summary>
        /// <param name="file">Name of the script file that should be watched.</param>
        void InitializeAutoRefresh(string file);

        /// <summary>
        /// Registers an action that should be performed, when a change in the file system is detected.
        /// </summary>
        /// <remarks>
        /// The action is performed after the <see cref="IRefreshWatcher"/> detects a change in the file system.
        /// </remarks>
        /// <param name="changedInstruction">Action that should be performed, when a change is detected.</param>
        void RegisterChangeInstruction(Action<string> changedInstruction);

        /// <summary>
        /// Registers an action that should performed, when a file is deleted.
        /// </summary>
        /// <param name="deletionInstruction">Action that should be performed, when a deletion is detected.</param>
        void RegisterDeletionInstruction(Action<string> deletionInstruction);

        /// <summary>
        /// Registers an action that should performed, when a file is renamed.
        /// </summary>
        /// <param name="renamedInstruction">Action that should be performed, when a rename is detected.</param>
        void RegisterRenameInstruction(Action<string, string> renamedInstruction);

        /// <summary>
        /// Start the watching process.
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the watching process.
        /// </summary>
        void Stop();
    }
}
