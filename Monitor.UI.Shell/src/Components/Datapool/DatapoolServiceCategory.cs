/*
 * Exported through MEF as an ILoggerCategory, it adds a datapool entry to the logger filter. It
 * supplies a localized name, the datapool service type it matches, an icon key and a sort order of
 * 30.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Service.Datapool;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories;

namespace Jaldanex.Guide.Monitor.Ui.Components.Datapool
{
    [Export(typeof(ILoggerCategory))]
    internal class DatapoolServiceCategory : ILoggerCategory
    {
        public string Name => Resources.LoggerFilter_Tooltip_Datapool;

        public string Description { get; private set; }

        public System.Type ServiceType => typeof(IDatapoolService);

        public string Icon => "Icon.Datapool-S";

        public int Order => 30;
    }
}
