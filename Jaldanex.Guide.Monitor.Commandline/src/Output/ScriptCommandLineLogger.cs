/*
 * Adapts the scripting output interface to a log4net logger, so script messages from a
 * command-line run are written to the application log.
 */
using Jaldanex.Guide.Monitor.Scripting.Output;
using Jaldanex.Guide.Utilities;
using log4net;
using System;

namespace Jaldanex.Guide.Monitor.Commandline.Output
{
    class ScriptCommandLineLogger : IScriptLogger
    {
        private ILog _logger;

        public event EventHandler<MessageLoggedArgs> MessageLogged;

        public ScriptCommandLineLogger(ILog logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Write and Info both map to Info, and any other severity value logs nothing. Unlike
        /// LogUnformatted, this method does not raise MessageLogged.
        /// </summary>
        public void LogMessage(string message, Severity severity)
        {
            switch (severity)
            {
                case Severity.Info:
                    _logger.Info(message);
                    break;
                case Severity.Write:
                    _logger.Info(message);
                    break;
                case Severity.Error:
                    _logger.Error(message);
                    break;
                case Severity.Warning:
                    _logger.Warn(message);
                    break;
            }
        }

        public void LogUnformatted(string message)
        {
            _logger.Info(message);
            // Subscribers are notified only for unformatted messages, after the text has already
            // been logged at Info.
            MessageLogged.Raise(this, new MessageLoggedArgs(message));

        }
    }
}
