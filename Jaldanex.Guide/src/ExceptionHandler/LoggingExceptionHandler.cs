/*
 * Logs each reported exception at error level, then passes it to every imported exception handler
 * extension in turn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using log4net;

namespace Jaldanex.Guide.ExceptionHandler
{
    /// <summary>
    /// Logs every reported exception, then hands it to each exception handler extension in turn.
    /// </summary>
    [Export(typeof(IExceptionHandler))]
    internal class LoggingExceptionHandler : IExceptionHandler
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LoggingExceptionHandler));

        /// <summary>
        /// These are lazy imports: an extension is created only when Value is first read, which
        /// happens on the first report.
        /// </summary>
        private readonly IEnumerable<Lazy<IExceptionHandlerExtension>> _extensions;

        [ImportingConstructor]
        public LoggingExceptionHandler([ImportMany] IEnumerable<Lazy<IExceptionHandlerExtension>> extensions)
        {
            _extensions = extensions;
        }

        public void Report(Exception exception)
        {
            Logger.Error(exception.Message, exception);
            foreach (var extension in _extensions)
            {
                // A failing extension is logged and skipped, so one broken extension neither stops
                // the later ones nor makes Report throw.
                try
                {
                    extension.Value.Handle(exception);
                }
                catch (Exception e)
                {
                    Logger.Error("Exception handler extension failed", e);
                }
            }
        }
    }
}
