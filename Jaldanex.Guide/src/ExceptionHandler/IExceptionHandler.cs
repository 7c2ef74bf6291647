using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.ExceptionHandler
{
    /// <summary>
    /// The API for interacting with the exception handler.
    /// </summary>
    public interface IExceptionHandler
    {
        /// <summary>
        /// Lets the global exception handling service know about a handled exception. It will be logged.
        /// </summary>
        /// <param name="exception">The exception that has been handled.</param>
        void Report(Exception exception);
    }
}
