using System;

namespace Jaldanex.Guide.Monitor.Scripting.Output
{
    /// <summary>
    /// Interface that can log messages.
    /// </summary>
    public interface IScriptLogger
    {
        /// <summary>
        /// Event for when a message has been logged.
        /// </summary>
        event EventHandler<MessageLoggedArgs> MessageLogged;

        /// <summary>
        /// Log a message with the given severity.
        /// </summary>
        void LogMessage(string message, Severity severity);

        /// <summary>
        /// Log a message without formatting.
        /// </summary>
        void LogUnformatted(string message);
    }
}
