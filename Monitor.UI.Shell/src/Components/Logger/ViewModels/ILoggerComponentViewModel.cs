/*
 * Contract for a dockable logger view: commands to clear, toggle and copy the whole log, a flag
 * for whether logging is on, and a collection view of entries.
 */
using Jaldanex.Guide.Monitor.Ui.Docking;
using Jaldanex.Guide.Ui.Mvvm;
using System.ComponentModel;
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    public interface ILoggerComponentViewModel : IDockableComponentViewModel
    {
        ICommand ClearLogCommand { get; }
        ICommand ToggleLoggingCommand { get; }
        ICommand CopyAllLogCommand { get; }
        bool IsLoggingActive { get; }
        ICollectionView LogEntries { get; }
    }
}
