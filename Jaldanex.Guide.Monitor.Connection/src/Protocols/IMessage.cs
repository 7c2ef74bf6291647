namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     A message of the monitor protocol; its class is exported with <see cref="Attributes.MessageExportAttribute" />.
    /// </summary>
    public interface IMessage
    {
    }
}
