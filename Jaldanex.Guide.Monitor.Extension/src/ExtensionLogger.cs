/*
 * Script logger that writes each message as a line to the given TextWriter and then raises
 * MessageLogged with the same text. Messages logged with a severity are prefixed with the severity
 * name in square brackets.
 */
using System;
using System.IO;
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Extension
{
    internal class ExtensionLogger : IScriptLogger
    {
        private readonly TextWriter _outputWriter;

        public ExtensionLogger(TextWriter outputWriter)
        {
            _outputWriter = outputWriter;
        }

        public void LogMessage(string message, Severity severity)
        {
            LogUnformatted($"[{severity}] {message}");
        }

        public void LogUnformatted(string message)
        {
            _outputWriter.WriteLine(message);
            MessageLogged.Raise(this, new MessageLoggedArgs(message));
        }

        public event EventHandler<MessageLoggedArgs> MessageLogged;
    }
}
