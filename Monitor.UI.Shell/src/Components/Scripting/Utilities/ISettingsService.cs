/*
 * Contract for settings that keep recent script locations, let callers add or rename one, and
 * raise property-change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.Utilities
{
    public interface ISettingsService : INotifyPropertyChanged
    {
        IEnumerable<string> RecentScriptLocations { get; }

        void AddScriptLocation(string scriptPath);
        void RenameLocation(string oldPath, string newPath);
    }
}
