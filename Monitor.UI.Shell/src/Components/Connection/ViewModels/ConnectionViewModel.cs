/*
 * Binds the connection panel to the connection, model and settings services. HostName and Port
 * read from the connection service, and their setters write to it and also persist the value
 * through the settings service. IsConnected is re-announced whenever the service raises Connected
 * or Disconnected. Opening the settings pop-up snapshots the current host and port. Escape writes
 * that snapshot back and closes the pop-up, while Enter closes it and keeps what was typed.
 * LaunchSettingsButtonPopUp must therefore run before Escape has anything to restore.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Service;
using prism = global::Prism.Mvvm;
using Prism.Commands;

namespace Jaldanex.Guide.Monitor.Ui.Components.Connection.ViewModels
{
    [Export(typeof(IConnectionViewModel))]
    internal class ConnectionViewModel : prism.BindableBase, IConnectionViewModel
    {
        private readonly IConnectionService _connectionService;
        private readonly ISettingsService _settingsService;
        private readonly IModelService _modelService;
        private string _previousIpAddress;
        private string _previousPort;
        private bool _settingsButtonPopUpShowing;

        public bool IsConnected
        {
            get { return _connectionService.IsConnected; }
        }

        public string HostName
        {
            get
            {
                return _connectionService.HostName;
            }
            set
            {
                _connectionService.HostName = value;
                _settingsService.SetConnectionHost(value);
            }
        }

        /// <summary>
        /// Exposed as text for binding. The getter formats with the invariant culture, and the
        /// setter parses the text once for each service, so "8080" sets both the connection port
        /// and the stored setting to 8080.
        /// </summary>
        public string Port
        {
            get 
            { 
                return _connectionService.Port.ToString(CultureInfo.InvariantCulture); 
            }
            set
            { 
                _connectionService.Port = int.Parse(value);
                _settingsService.SetConnectionPort(int.Parse(value)); 
            }
        }

        public ICommand ToggleConnectionCommand { get; }
        public ICommand ConnectionSettingsCommand { get; }
        public ICommand EscKeyCommand { get; }
        public ICommand EnterKeyCommand { get; }
        public bool SettingsButtonPopUpShowing
        {
            get => _settingsButtonPopUpShowing;
            set => SetProperty(ref _settingsButtonPopUpShowing, value);
        }

        [ImportingConstructor]
        public ConnectionViewModel(IConnectionService connectionService, IModelService modelService, ISettingsService settingsService)
        {
            _connectionService = connectionService;
            _modelService = modelService;
            _settingsService = settingsService;

            ToggleConnectionCommand = new DelegateCommand(ToggleConnection);
            ConnectionSettingsCommand = new DelegateCommand(LaunchSettingsButtonPopUp);
            EscKeyCommand = new DelegateCommand(DiscardConnectionParameters);
            EnterKeyCommand = new DelegateCommand(AcceptValues);

            _connectionService.Disconnected += Disconnected;
            _connectionService.Connected += Connected;
        }

        private void Connected(object sender, EventArgs e)
        {
            OnPropertyChanged(() => IsConnected);
        }

        private void Disconnected(object sender, EventArgs e)
        {
            OnPropertyChanged(() => IsConnected);
        }

        private void AcceptValues()
        {
            SettingsButtonPopUpShowing = false;
        }

        /// <summary>
        /// Assigning through the properties writes the snapshot back to both services. The explicit
        /// notifications follow because those setters raise none themselves.
        /// </summary>
        private void DiscardConnectionParameters()
        {
            HostName = _previousIpAddress;
            Port = _previousPort;

            OnPropertyChanged(() => HostName);
            OnPropertyChanged(() => Port);

            SettingsButtonPopUpShowing = false;
        }

        private void LaunchSettingsButtonPopUp()
        {
            _previousIpAddress = HostName;
            _previousPort = Port;

            // Toggles rather than sets, so pressing the settings button again closes the pop-up,
            // after refreshing the snapshot.
            SettingsButtonPopUpShowing = !SettingsButtonPopUpShowing;
        }

        /// <summary>
        /// When connected, disconnects on the calling thread. Otherwise it connects only if a model
        /// is loaded, starting a task that passes that model's ModelId; with no model loaded, the
        /// command does nothing.
        /// </summary>
        private void ToggleConnection()
        {
            if (_connectionService.IsConnected)
            {
                _connectionService.Disconnect();
            }
            else
            {
                if (_modelService.ModelIsLoaded)
                {
                    Task.Factory.StartNew(() => _connectionService.ConnectAsync(_modelService.Model.ModelId));
                }
            }
        }
    }
}
