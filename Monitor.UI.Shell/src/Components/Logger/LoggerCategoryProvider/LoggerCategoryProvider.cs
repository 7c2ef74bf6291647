/*
 * Chooses a logger category for a log sender from all MEF-exported ILoggerCategory parts by
 * matching each category's ServiceType against the sender, and exposes the full set for building
 * filters.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategoryProvider
{
    [Export(typeof(ILoggerCategoryProvider))]
    internal class LoggerCategoryProvider : ILoggerCategoryProvider
    {
        private readonly IEnumerable<ILoggerCategory> _categories;

        [ImportingConstructor]
        public LoggerCategoryProvider([ImportMany] IEnumerable<ILoggerCategory> categories)
        {
            _categories = categories;
        }

        public ILoggerCategory GetLoggerCategory(object? sender)
        {
            // SingleOrDefault throws if more than one category's ServiceType matches the sender. A
            // null sender matches none, because IsInstanceOfType returns false for null, and so
            // falls back below.
            var category = _categories.SingleOrDefault(icon => icon.ServiceType.IsInstanceOfType(sender));
            return category ?? new GenericCategory();
        }

        public IEnumerable<ILoggerCategory> GetAllCategories()
        {
            return _categories;
        }
    }
}
