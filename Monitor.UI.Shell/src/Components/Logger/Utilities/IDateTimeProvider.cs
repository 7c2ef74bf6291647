/*
 * Contract that supplies the current time, both as a formatted string and as a DateTime.
 */
using System;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.Utilities
{
    public interface IDateTimeProvider
    {
        string GetDateTimeString();

        DateTime GetCurrentTimeStamp();
    }
}
