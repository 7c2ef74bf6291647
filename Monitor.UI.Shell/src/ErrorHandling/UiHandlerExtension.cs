/*
 * Reports unhandled exceptions through the logger service, with a fixed hint to check the log
 * file.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.ExceptionHandler;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Ui.ErrorHandling
{
    [Export(typeof(IExceptionHandlerExtension))]
    internal class UiHandlerExtension : IExceptionHandlerExtension
    {
        private ILoggerService _logger;

        [ImportingConstructor]
        public UiHandlerExtension(ILoggerService logger)
        {
            _logger = logger;
        }

        public void Handle(Exception exception)
        {
            Exception e = exception;
            // Only one level is unwrapped: an AggregateException is replaced by its first inner
            // exception.
            if (exception is AggregateException && exception.InnerException != null)
            {
                e = exception.InnerException;
            }

            _logger.LogError(e, "Please check the log file.");
        }
    }
}
