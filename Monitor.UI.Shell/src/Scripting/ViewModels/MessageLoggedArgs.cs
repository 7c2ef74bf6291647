/*
 * Event arguments carrying one logged message text, which can still be changed after construction.
 */
using System;

namespace Jaldanex.Guide.Monitor.Ui.Scripting.ViewModels
{
    public class MessageLoggedArgs : EventArgs
    {
        public string Message { get; set; }
        public MessageLoggedArgs(string message)
        {
            Message = message;
        }
    }
}
