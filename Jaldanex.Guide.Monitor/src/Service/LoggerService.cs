/*
 * Forwards each logged message, with its owner and severity, to the handlers of the Log event, and
 * drops it when none are attached.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Service
{
    [Export(typeof (ILoggerService))]
    internal class LoggerService : ILoggerService
    {
        public event LogHandler Log;

        public void LogMessage(object owner, string message, Severity severity)
        {
            if (Log != null)
            {
                Log(owner, message, severity);
            }
        }
    }
}
