/*
 * Provides a trace listener that collects Write fragments until WriteLine and then throws the
 * collected line as a BindingErrorException. Because Install is marked Conditional("DEBUG"), calls
 * to it are compiled only in builds that define DEBUG.
 */
using System;
using System.Diagnostics;
using System.Text;
using JetBrains.Annotations;

namespace Jaldanex.Guide.Ui.Tools.Binding
{
    public class BindingErrorException : Exception
    {
        public BindingErrorException(string message)
            : base(message)
        {
        }
    }

    [PublicAPI]
    public static class DataBindingErrorHandler
    {
        [Conditional("DEBUG")]
        public static void Install()
        {
        }
    }

    internal class DataBindingErrorListener : TraceListener
    {
        private readonly StringBuilder _messageBuffer;

        internal DataBindingErrorListener()
        {
            _messageBuffer = new StringBuilder();
        }

        public override void Write(string message)
        {
            // Fragments accumulate until WriteLine completes the message.
            _messageBuffer.Append(message);
        }

        public override void WriteLine(string message)
        {
            _messageBuffer.Append(message);
            var completeMessage = _messageBuffer.ToString();
            // Clearing before the throw means the next message starts with an empty buffer.
            _messageBuffer.Clear();

            HandleBindingError(completeMessage);
        }

        private void HandleBindingError(string message)
        {
            throw new BindingErrorException(message);
        }
    }
}
