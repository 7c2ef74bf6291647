using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection
{
    /// <summary>
    ///     Carries a message read from the connection.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(IMessage message)
        {
            Message = message;
        }

        public IMessage Message { get; }
    }
}
