/*
 * Sets out how scripts report output: a severity scale, a logger taking either a message with a
 * severity or raw text, a record of one message with its severity and time, and shorthand
 * extensions.
 */
using System;

namespace Jaldanex.Guide.Monitor.Scripting
{
    public enum Severity
    {
        Info    = 0,
        Write   = 1,
        Warning = 2,
        Error   = 3
    }

    public interface IScriptLogger
    {
        void LogMessage ( string message, Severity severity );

        void LogUnformatted ( string message );
    }

    public class ScriptOutput
    {
        public ScriptOutput ( string msg, Severity severity )
        {
            Message = msg;
            Severity = severity;
        }

        public string Message { get; set; }

        public Severity Severity { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays default(DateTime) unless assigned.
        /// </summary>
        public DateTime TimeStamp { get; set; }

    }

    /// <summary>
    /// There are shorthands for Info, Warning and Error; Write has none and goes through LogMessage
    /// directly.
    /// </summary>
    public static class ScriptLoggingExtension
    {
        public static void LogInfo ( this IScriptLogger logger, string message )
        {
            logger.LogMessage ( message, Severity.Info );
        }

        public static void LogError ( this IScriptLogger logger, string message )
        {
            logger.LogMessage ( message, Severity.Error );
        }

        public static void LogWarning ( this IScriptLogger logger, string message )
        {
            logger.LogMessage ( message, Severity.Warning );
        }
    }
}
