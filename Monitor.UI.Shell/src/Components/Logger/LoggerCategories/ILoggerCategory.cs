/*
 * Contract for a log category: name, description, an associated service type, an icon and a sort
 * order.
 */
using System;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories
{
    public interface ILoggerCategory
    {
        string Name { get; }
        string Description { get; }
        Type ServiceType { get; }
        string Icon { get; }
        int Order { get; }
    }
}
