using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection
{
    /// <summary>
    ///     Carries a message written to the connection.
    /// </summary>
    public class MessageSentEventArgs : EventArgs
    {
        public MessageSentEventArgs(IMessage message)
        {
            Message = message;
        }

        public IMessage Message { get; }
    }
}
