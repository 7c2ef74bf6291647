/*
 * Contract that maps the sender of a log message to its category and lists the categories it
 * provides.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories;
using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider
{
    public interface ILoggerCategoryProvider
    {
        ILoggerCategory GetLoggerCategory(object sender);

        IEnumerable<ILoggerCategory> GetAllCategories();
    }
}
