/*
 * Contract for watching one script file, routing change, deletion and rename notifications to
 * registered callbacks, with Start and Stop controlling the watch.
 */
using System;

namespace Jaldanex.Guide.Monitor.Scripting.Loader
{
    public interface IRefreshWatcherInstructor
    {
        void InitializeAutoRefresh ( string file );

        void RegisterChangeInstruction ( Action<string> changedInstruction );

        void RegisterDeletionInstruction ( Action<string> deletionInstruction );

        void RegisterRenameInstruction ( Action<string, string> renamedInstruction );

        void Start ();

        void Stop ();
    }
}
