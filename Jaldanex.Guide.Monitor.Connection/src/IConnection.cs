using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection
{
    /// <summary>
    ///     Represents a connection
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        ///     Event is raised when <see cref="State"/> changes.
        /// </summary>
        event EventHandler<ConnectionState> StateChanged;
        
        /// <summary>
        ///     Gets current state of monitor connection.
        /// </summary>
        ConnectionState State { get; }

        /// <summary>
        ///     Opens the Connection on specific host.
        /// </summary>
        /// <param name="host"> The host specifies TCP connection to device. </param>
        Task OpenAsync(ConnectionHost host);

        /// <summary>
        ///     Closes the connection
        /// </summary>
        void Close();

        /// <summary>
        ///     Sends a request <see cref="IMessage" /> asynchronously.
        /// </summary>
        /// <param name="message"> The request.</param>
        /// <returns> Request task.</returns>
        Task SendAsync(IMessage message);

        /// <summary>
        ///     Sends a <see cref="IRequest" /> and receive a <see cref="IResponse" /> asynchronously.
        /// </summary>
        /// <param name="request"> The request.</param>
        /// <returns> The <see cref="IResponse" /> task.</returns>
        Task<IResponse> GetResponseAsync(IRequest request);

        /// <summary>
        ///     Occurs when a <see cref="IMessage" /> is received.
        /// </summary>
        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        ///     Occurs when a <see cref="IMessage" /> is sent.
        /// </summary>
        event EventHandler<MessageSentEventArgs> MessageSent;
    }
}
