using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.ExceptionHandler
{
    /// <summary>
    /// An interface for exception handler extensions.
    /// </summary>
    public interface IExceptionHandlerExtension
    {
        /// <summary>
        /// Invoked with any exception during the handling of errors.
        /// Note, that all exceptions handler extension will be called in turn.
        /// </summary>
        /// <param name="exception">The exception that caused the error.</param>
        void Handle(Exception exception);
    }
}
