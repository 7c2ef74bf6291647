/*
 * Contract for a connection view model with editable host and port text, a connected flag, and
 * commands for toggling, settings and the Esc and Enter keys.
 */
using System.Windows.Input;

namespace Jaldanex.Guide.Monitor.Ui.Components.Connection.ViewModels
{
    public interface IConnectionViewModel
    {
        string HostName { get; set; }
        string Port { get; set; }
        bool IsConnected { get; }

        ICommand ToggleConnectionCommand { get; }
        ICommand ConnectionSettingsCommand { get; }
        ICommand EscKeyCommand { get; }
        ICommand EnterKeyCommand { get; }

        bool SettingsButtonPopUpShowing { get; }
    }
}
