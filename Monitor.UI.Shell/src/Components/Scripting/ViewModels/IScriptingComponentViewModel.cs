/*
 * Contract for a dockable scripting view with settable commands to start or stop a script and to
 * pick a script file by dialog or directly, plus the script's methods.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Ui.Docking;

namespace Jaldanex.Guide.Monitor.Ui.Components.Scripting.ViewModels
{
    interface IScriptingComponentViewModel : IDockableComponentViewModel
    {
        ICommand StartStopScriptCommand { get; set; }
        ICommand SelectScriptFileOnDialogCommand { get; set; }

        ICommand SelectScriptFileCommand { get; set; }

        ObservableCollection<ScriptMethodViewModel> ScriptMethods { get; }
    }
}
