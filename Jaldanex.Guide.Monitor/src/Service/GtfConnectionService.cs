/*
 * Opens a link to a runtime host, asks it which models it offers, and selects the wanted one
 * before announcing the connection. The injected connection is the only shared state: its state
 * changes become Disconnected events, and its message events are forwarded to subscribers
 * unchanged. A connect attempt runs in a fixed order: open the link, list the models, select one,
 * then raise Connected. Any failure along the way closes the link and yields false instead of
 * throwing.
 */
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Messages;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Utilities;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Service
{
    /// <summary>
    /// Exported through MEF under the interface, so it receives the injected connection, logger and
    /// settings services through the importing constructor.
    /// </summary>
    [Export(typeof(IConnectionService))]
    class GtfConnectionService : IConnectionService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(GtfConnectionService));

        private readonly IConnection _connection;
        private readonly ILoggerService _loggerService;

        public string HostName { get; set; }

        public int Port { get; set; }

        public string ModelId { get; set; }

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        /// <summary>
        /// Subscriptions are attached to the underlying connection itself, so handlers hear every
        /// message it sends, including the model list request and the model selection.
        /// </summary>
        public event EventHandler<MessageSentEventArgs> MessageSent
        {
            add
            {
                _connection.MessageSent += value;
            }

            remove
            {
                _connection.MessageSent -= value;
            }
        }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add
            {
                _connection.MessageReceived += value;
            }

            remove
            {
                _connection.MessageReceived -= value;
            }
        }

        public bool IsConnected
        {
            get
            {
                return (_connection != null) && (_connection.State == ConnectionState.Connected);
            }
        }

        [ImportingConstructor]
        public GtfConnectionService(IConnection connection, ILoggerService loggerService, ISettingsService settingsService)
        {
            Precondition.IsNotNull(connection, "connection");
            Precondition.IsNotNull(loggerService, "loggerService");

            _connection = connection;
            // Every Closed state reported by the connection raises Disconnected, whatever caused
            // it; other states are ignored here.
            _connection.StateChanged += ConnectionStateChanged;
            _loggerService = loggerService;

            // Host and port start from the settings, so the single-argument ConnectAsync works
            // without being given an address.
            HostName = settingsService.ConnectionHost();
            Port = settingsService.ConnectionPort();
            ModelId = string.Empty;
        }

        private void ConnectionStateChanged(object sender, ConnectionState newConnectionState)
        {
            if (newConnectionState == ConnectionState.Disconnected)
            {
                _loggerService.LogInfo(this, Resources.Connection_Closed);
                Disconnected.Raise(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reuses the current HostName and Port and only supplies the model id.
        /// </summary>
        public async Task<bool> ConnectAsync(string modelId)
        {
            Precondition.IsNotNull(HostName, "HostName");
            Precondition.IsNotNull(modelId, "modelId");

            var result = await ConnectAsync(HostName, Port, modelId);
            return result;
        }

        /// <summary>
        /// The address and model id are stored before the attempt, so they keep the new values even
        /// if it fails.
        /// </summary>
        public async Task<bool> ConnectAsync(string hostName, int port, string modelId)
        {
            HostName = hostName;
            Port = port;
            ModelId = modelId;

            try
            {
                _loggerService.LogInfo(this, string.Format(Resources.Connecting_To, this.HostName, this.Port));
                await _connection.OpenAsync(
                    new ConnectionHost()
                    {
                        Name = this.HostName,
                        PortNumber = this.Port,
                    });
                Logger.Debug("TCP connection established ... ");

                // If the host replies with something other than a model list, null comes back here
                // and Contains throws on it. The catch below then turns that into a false result.
                var models = await this.ListModels();
                // An exact, case-sensitive match on the id; for example, "Main" does not match
                // "main".
                if (models.Contains(this.ModelId))
                {
                    // Only sends the selection and does not wait for a reply, so Connected means
                    // the request went out, not that the host confirmed it.
                    await this.ConnectToModel(this.ModelId);

                    _loggerService.LogInfo(this, string.Format(Resources.Connected_To, this.HostName, this.Port));
                    Connected.Raise(this, EventArgs.Empty);
                    return true;
                }

                // The link is closed when the model is absent, so a false result never leaves an
                // open connection behind.
                _connection.Close();
                _loggerService.LogError(this, string.Format(Resources.Model_NotFoundException, this.ModelId));
                Logger.Error("No matching model to connect to");
                return false;
            }
            catch (Exception ex)
            {
                _connection.Close();
                _loggerService.LogError(this, Resources.Connect_Failed);
                Logger.Error("Fail to connect: ", ex);
                return false;
            }
        }

        public void Disconnect()
        {
            // Does nothing unless the link is open, so calling it twice or before connecting is
            // harmless.
            if (IsConnected)
            {
                _connection.Close();
            }
        }

        private async Task<IEnumerable<string>> ListModels()
        {
            IEnumerable<string> idList = null;
            var message = await _connection.GetResponseAsync(new ListGtfModels());
            if (message is GtfModelsResponse modelResponse)
            {
                idList = modelResponse.ModelIds;
            }
            else
            {
                Logger.Error("Unexpected response.");
            }

            return idList;
        }

        private async Task ConnectToModel(string modelId)
        {
            var connect = new SelectModel { ModelId = modelId };
            await this._connection.SendAsync(connect);
        }

        public Task SendAsync(Connection.Protocols.IMessage message)
        {
            return _connection.SendAsync(message);
        }

        public async Task<T> GetResponseAsync<T>(Connection.Protocols.IRequest request)
            where T : Connection.Protocols.IResponse
        {
            var result = await _connection.GetResponseAsync(request);
            // The cast throws InvalidCastException when the reply is not of the requested type T.
            return (T)result;
        }
    }
}
