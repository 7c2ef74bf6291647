namespace Jaldanex.Guide.Monitor.Scripting.Output
{
    /// <summary>
    /// Severity of a monitor message.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// Info severity.
        /// </summary>
        Info=0,

        /// <summary>
        /// Write severity.
        /// </summary>
        Write=1,

        /// <summary>
        /// Warning severity.
        /// </summary>
        Warning=2,

        /// <summary>
        /// Error severity.
        /// </summary>
        Error=3,
    }
}
