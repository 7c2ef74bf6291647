namespace Jaldanex.Guide.Monitor.Connection
{
    /// <summary>
    ///     State of monitor connection.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        ///     Monitor is disconnected.
        /// </summary>
        Disconnected,

        /// <summary>
        ///     Monitor is connecting.
        /// </summary>
        Connecting,

        /// <summary>
        ///     Monitor is connected.
        /// </summary>
        Connected,

        /// <summary>
        ///     Monitor is disconnecting.
        /// </summary>
        Disconnecting = 4
    }
}
