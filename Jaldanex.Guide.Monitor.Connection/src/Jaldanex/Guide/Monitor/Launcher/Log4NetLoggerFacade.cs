/*
 * Adapts Prism's logging calls to a log4net logger named "PRISM", which lets the log4net
 * configuration route framework messages on their own. The Category value picks the log4net level.
 */
using System;
using System.Diagnostics;

using log4net;

using Prism.Logging;

namespace Jaldanex.Guide.Monitor.Launcher {
        /// <summary>
    /// This class is an interface adaptor.
    /// Class realizes ILoggerFacade intereface and provides access to ILog object.
    /// </summary>
    internal class Log4NetLoggerFacade : ILoggerFacade {

        private readonly ILog _logger;

        public Log4NetLoggerFacade() : base()
        {
           
            _logger = LogManager.GetLogger("PRISM");
        }
        #region ILoggerFacade implementation.

        /// <summary>
        /// Priority is ignored. A category outside the four cases logs nothing.
        /// </summary>
        public void Log(string message, Category category, Priority priority)
        {
            
            switch (category)
            {
                case Category.Debug:
                _logger.Debug(message);
                break;
                case Category.Exception:
                // Exception maps to Error, since log4net's level names differ from Prism's
                // category names.
                _logger.Error(message);
                break;
                case Category.Info:
                _logger.Info(message);
                break;
                case Category.Warn:
                _logger.Warn(message);
                break;
            }
        }

        #endregion


    }
}
