/*
 * Wraps a TcpClient behind IClient and replaces the inner client on every connect. Because of the
 * NonShared policy, MEF gives each importer its own instance.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Jaldanex.Guide.Monitor.Connection.Implementation
{
    [Export(typeof(IClient))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class TcpClientWrapper : IClient, IDisposable
    {
        private TcpClient _innerClient;

        public void Initialize()
        {
            CloseInnerClient();
            _innerClient = new TcpClient();
        }

        public async Task ConnectAsync(ConnectionHost host)
        {
            // Reinitializing closes any previous client first, since a closed TcpClient cannot be
            // reconnected.
            Initialize();
            await _innerClient.ConnectAsync(host.Name, host.PortNumber);
        }

        /// <summary>
        /// Needs a completed ConnectAsync first. Before any Initialize, the inner client is null.
        /// </summary>
        public Stream GetStream()
        {
            return _innerClient.GetStream();
        }

        public Socket GetSocket()
        {
            return _innerClient.Client;
        }

        public void Disconnect()
        {
            CloseInnerClient();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseInnerClient();
            }
        }

        /// <summary>
        /// Does nothing before the first Initialize. Otherwise it closes the current client without
        /// clearing the field.
        /// </summary>
        private void CloseInnerClient()
        {
            if (_innerClient == null)
            {
                return;
            }

            _innerClient.Close();
        }

        public bool IsConnected()
        {
            return _innerClient != null && _innerClient.Client != null && _innerClient.Connected;
        }
    }
}
