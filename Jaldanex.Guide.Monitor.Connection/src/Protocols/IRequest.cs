namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Represents request <see cref="IMessage" />.
    /// </summary>
    public interface IRequest : IMessage
    {
        /// <summary>
        ///     The request id.
        /// </summary>
        byte RequestId { get; set; }
    }
}
