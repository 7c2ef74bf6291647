using System;

namespace Jaldanex.Guide.Monitor.Service.Exceptions
{
    /// <summary>
    /// Represents errors that occur because screenshot capturing could not be done.
    /// </summary>
    public class ScreenshotCaptureException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="ScreenshotCaptureException"/> class with a specified
        /// error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="exception">The exception that is the cause of the current exception.</param>
        public ScreenshotCaptureException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="ScreenshotCaptureException"/> class with a specified
        /// message that describes the error.</summary>
        /// <param name="message">The message that describes the error.</param>
        public ScreenshotCaptureException(string message) : base(message)
        {
        }
    }
}
