namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Represents response <see cref="IMessage" />.
    /// </summary>
    public interface IResponse : IMessage
    {
        /// <summary>
        ///     The request Id.
        /// </summary>
        byte RequestId { get; set; }
    }
}
