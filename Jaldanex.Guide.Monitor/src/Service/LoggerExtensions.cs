/*
 * Adds Info, Error and Warning helpers to ILoggerService. Each helper writes the message twice: to
 * this class's log4net logger, and to the service's LogMessage along with the sender and the
 * matching severity.
 */
using log4net;
using Severity = Jaldanex.Guide.Monitor.Service.Severity;

namespace Jaldanex.Guide.Monitor.Service
{
    public static class LoggerExtensions
    {
        private static ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static void LogInfo(this ILoggerService viewModel, object sender, string message)
        {
            logger.Info(message);
            viewModel.LogMessage(sender, message, Severity.Info);
        }

        public static void LogError(this ILoggerService viewModel, object sender, string message)
        {
            logger.Error(message);
            viewModel.LogMessage(sender, message, Severity.Error);
        }

        public static void LogWarning(this ILoggerService viewModel, object sender, string message)
        {
            logger.Warn(message);
            viewModel.LogMessage(sender, message, Severity.Warning);
        }
    }
}
