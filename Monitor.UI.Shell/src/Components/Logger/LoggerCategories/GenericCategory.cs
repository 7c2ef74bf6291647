/*
 * Supplies the fallback logger category, exported through MEF. It matches senders of
 * IUnknownServiceType and is shown with an info icon at sort order 50.
 */
using System;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories
{
    [Export(typeof(ILoggerCategory))]
    internal class GenericCategory : ILoggerCategory
    {
        public string Name => Resources.LoggerFilter_Tooltip_Generic;

        public string Description { get; private set; }

        public Type ServiceType => typeof(IUnknownServiceType);
        public string Icon => "Icon.Info-S";

        public int Order => 50;
    }
}
