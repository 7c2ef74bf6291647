using System;

namespace Jaldanex.Guide.Monitor.Commandline.Exceptions
{
    /// <summary>
    /// Exception that is thrown if an exception is occured related to ScriptExecutor.
    /// </summary>
    public class ScriptExecutorException : Exception
    {
        /// <summary>
        /// Constructor used to create a <see cref="ScriptExecutorException"/>.
        /// </summary>
        /// <param name="message"> Exception Message </param>
        public ScriptExecutorException(string message) : base(message)
        {
        }


        /// <summary>
        /// Constructor used to create a <see cref="ScriptExecutorException"/>.
        /// </summary>
        /// <param name="message"> Exception Message </param>
        /// <param name="exception"> Exception to be thrown. </param>
        public ScriptExecutorException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
