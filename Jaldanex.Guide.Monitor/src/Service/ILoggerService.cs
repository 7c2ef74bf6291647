namespace Jaldanex.Guide.Monitor.Service
{
    /// <summary>
    /// Enum of the available severities for the logger.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// Info about user relevant changes
        /// Something happened, it might even be important, but it is not a problem.
        /// </summary>
        Info,

        /// <summary>
        /// A worrisome event that might indicate that the user did something wrong or that something happened that prevents his application to work correctly
        /// Something might not work, but it's no deal breaker or something that can be circumvented.
        /// </summary>
        Warning,

        /// <summary>
        /// A severe failure/fault that affects his configuration or makes his application crash or behave erroneous
        /// something failed or can't work but the monitor can still be used.
        /// </summary>
        Error,
    }

    public delegate void LogHandler(object sender, string message, Severity severity);

    /// <summary>
    /// Logger service.
    /// </summary>
    public interface ILoggerService
    {
        /// <summary>
        /// Is called when a new message is logged.
        /// </summary>
        event LogHandler Log;

        /// <summary>
        /// Logs the message.
        /// </summary>
        /// <param name="owner">The owner of the message.</param>
        /// <param name="message">The message.</param>
        /// <param name="severity">The severity of the message.</param>
        void LogMessage(object owner, string message, Severity severity);
    }
}
