using System;
using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Connection;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Service
{
    public interface IConnectionService
    {
        /// <summary>
        /// Gets the custom host name.
        /// This property is not valid while a connection is established.
        /// </summary>
        /// <remarks>
        /// If the host name has not been set or if it is empty, the service will try to connect to the target device.
        /// </remarks>
        /// <value>
        /// host name.
        /// </value>
        string HostName { get; set; }

        /// <summary>
        /// Gets the connection port.
        /// This property is not valid while a connection is established.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        int Port { get; set; }

        /// <summary>
        /// Gets the model identifier.
        /// This property is not valid while a connection is established.
        /// </summary>
        /// <value>
        /// The model identifier of the model.
        /// </value>
        string ModelId { get; set; }

        /// <summary>
        /// Is called when disconnected from the target device.
        /// This event is not called if disconnected while in the process of connecting.
        /// </summary>
        event EventHandler Disconnected;

        /// <summary>
        /// Is called after the connection to the target has been established. The connection to the target can still get closed remotely.
        /// </summary>
        event EventHandler Connected;

        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        event EventHandler<MessageSentEventArgs> MessageSent;

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        bool IsConnected { get; }

        /// <summary>
        /// Starts a connection to the target device.
        /// </summary>
        /// <param name="hostName">Specifies the IP or the host name of the target device.</param>
        /// <param name="port">The IP port to use for the connection</param>
        /// <param name="modelId">Specifies the ID of the model to use in the connection.</param>
        /// <returns>
        ///  Returns true if the connection has been established successfully; otherwise, false.
        /// </returns>
        /// <exception cref="ConnectionException">Throws connection exceptions.</exception>
        /// <exception cref="ArgumentNullException">Throws parameter validation exceptions.</exception>
        Task<bool> ConnectAsync(string hostName, int port, string modelId);

        /// <summary>
        /// Starts a connection to the target device.
        /// The connection parameters have to be set before by the ConnectionProperties.
        /// </summary>
        /// <param name="modelId">Specifies the ID of the model to use in the connection.</param>
        /// <returns>
        ///  Returns true if the connection has been established successfully; otherwise, false.
        /// </returns>
        /// <exception cref="ConnectionException">Throws connection exceptions.</exception>
        /// <exception cref="ArgumentNullException">Throws parameter validation exceptions.</exception>
        Task<bool> ConnectAsync(string modelId);

        /// <summary>
        /// Sends a message to the target.
        /// This method is thread safe.
        /// </summary>
        /// <param name="message">The message to send.</param>
        /// <exception cref="ArgumentNullException">Thrown if parameter is null.</exception>
        /// <exception cref="ConnectionException">Throws connection exceptions.</exception>
        /// <exception cref="ProtocolException">Throws protocol exceptions.</exception>
        Task SendAsync(IMessage message);

        /// <summary>
        /// Sends a request to the target and awaits the response.
        /// This method is thread safe.
        /// </summary>
        /// <typeparam name="T">The type of the expected response.</typeparam>
        /// <param name="request">The request to send.</param>
        /// <returns>The response or null.</returns>
        /// <exception cref="ConnectionException">Thrown if response did not arrive on timeout or if connection is lost.</exception>
        /// <exception cref="ArgumentNullException">Thrown if parameter is null.</exception>
        Task<T> GetResponseAsync<T>(IRequest request) where T : IResponse;

        /// <summary>
        /// Disconnects from the target device.
        /// </summary>
        void Disconnect();
    }
}
