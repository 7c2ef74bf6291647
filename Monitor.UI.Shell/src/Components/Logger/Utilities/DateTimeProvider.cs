using System;
using System.ComponentModel.Composition;
using System.Globalization;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    /// <summary>
    /// The clock of the log entries; the string form sorts in time order.
    /// </summary>
    [Export(typeof(IDateTimeProvider))]
    internal class DateTimeProvider : IDateTimeProvider
    {
        public string GetDateTimeString()
        {
            return GetCurrentTimeStamp().ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        public DateTime GetCurrentTimeStamp()
        {
            return DateTime.Now;
        }
    }
}
