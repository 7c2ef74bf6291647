/*
 * Contract for one log line as the logger view shows it: category, message, timestamp text, icon
 * and severity.
 */
using Jaldanex.Guide.Monitor.Service;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    public interface ILogEntryViewModel
    {
        ILoggerCategory Category { get; }
        string Message { get; }
        string Timestamp { get; }
        string Icon { get; }
        Severity LogSeverity { get; }
    }
}
