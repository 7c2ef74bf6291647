using System;

namespace Jaldanex.Guide.Monitor.Service.Exceptions
{
    /// <summary>
    /// Represents errors that occur because a model has not been loaded.
    /// </summary>
    public class ModelNotLoadedException : Exception
    {
        /// <summary>
        /// Initialize the ModelNotLoadedException with a message that describes the error.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ModelNotLoadedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelNotLoadedException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception</param>
        public ModelNotLoadedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
