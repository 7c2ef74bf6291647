/*
 * Shorthand extensions that forward a message to IScriptLogger.LogMessage with Info, Error or
 * Warning severity. Script and BuildStatusLogger log through these.
 */
namespace Jaldanex.Guide.Monitor.Scripting.Output
{
    public static class ScriptLoggingExtension
    {
        /// <summary>
        /// A null logger throws a NullReferenceException on the forwarded call.
        /// </summary>
        public static void LogInfo(this IScriptLogger logger, string message)
        {
            logger.LogMessage(message, Severity.Info);
        }
        
        public static void LogError(this IScriptLogger logger, string message)
        {
            logger.LogMessage(message, Severity.Error);
        }
        
        public static void LogWarning(this IScriptLogger logger, string message)
        {
            logger.LogMessage(message, Severity.Warning);
        }
    }
}
