namespace Jaldanex.Guide.Monitor.Scripting.Exceptions
{
    /// <summary>
    ///     Custom exception for exceptions which occur during script execution.
    /// </summary>
    internal class ScriptExecutionException : System.Exception
    {
        /// <inheritdoc/>
        public ScriptExecutionException(string message)
            : this(message, null)
        {
        }

        /// <inheritdoc/>
        public ScriptExecutionException(string message, System.Exception exception)
            : base(message, exception)
        {
        }
    }
}
