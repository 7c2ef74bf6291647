namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Interface for exposure of message meta information
    /// </summary>
    public interface IMessageMetadata
    {
        /// <summary>
        ///     Id of the message being exposed
        /// </summary>
        byte MessageId { get; }
    }
}
