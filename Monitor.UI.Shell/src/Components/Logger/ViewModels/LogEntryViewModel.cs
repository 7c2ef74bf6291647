/*
 * Holds one log line for display. Message, severity, category and the category's icon are copied
 * in, and the timestamp text is taken from IDateTimeProvider at construction; none of them is set
 * afterwards.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities;
using Jaldanex.Guide.Ui.Mvvm;
using Severity = Jaldanex.Guide.Monitor.Service.Severity;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    internal class LogEntryViewModel : ILogEntryViewModel
    {
        public ILoggerCategory Category { get; }

        public string Message { get; private set; }

        public string Timestamp { get; private set; }

        public string Icon { get; private set; }

        public Severity LogSeverity { get; private set; }

        public LogEntryViewModel(string message, ILoggerCategory loggerCategory, Severity logSeverity,
            IDateTimeProvider dateTimeProvider)
        {
            Message = message;
            // The timestamp is captured once here as text, so it reflects when this view model was
            // created.
            Timestamp = dateTimeProvider.GetDateTimeString();
            Category = loggerCategory;
            Icon = loggerCategory.Icon;
            LogSeverity = logSeverity;
        }
    }
}
