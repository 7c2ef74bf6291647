using System;

namespace Jaldanex.Guide.Monitor.Service.Exceptions
{
    /// <summary>
    /// Exception thrown when an invalid parameter value is found
    /// </summary>
    public class InvalidEventParameterException : Exception
    {
        // <summary>Initializes a new instance of the <see cref="InvalidEventParameterException"/> class with a specified
        //          error message and a reference to the inner exception that is the cause of this exception.</summary>
        // <param name="message">The message that describes the error.</param>
        // <param name="exception">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception</param>
        public InvalidEventParameterException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
