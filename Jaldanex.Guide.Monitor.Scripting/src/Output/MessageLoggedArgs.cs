/*
 * Event data carrying the text of a single logged message.
 */
using System;

namespace Jaldanex.Guide.Monitor.Scripting.Output
{
    public class MessageLoggedArgs : EventArgs
    {
        public string Message { get; }

        public MessageLoggedArgs(string message)
        {
            Message = message;
        }
    }
}
