/*
 * Declares events raised for each logged message and for clearing logged messages.
 */
using System;

namespace Jaldanex.Guide.Monitor.Scripting.Output
{
    internal interface IMessageLogged
    {
        event EventHandler<MessageLoggedArgs> MessageLogged;
        event EventHandler<EventArgs> ClearMessages;
    }
}
