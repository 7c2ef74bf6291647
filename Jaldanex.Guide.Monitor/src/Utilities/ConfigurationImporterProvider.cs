/*
 * Exports, for MEF composition, a factory that pairs each new importer with an XML configuration
 * serializer.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Monitor.Configuration;

namespace Jaldanex.Guide.Monitor.Utilities
{
    [Export(typeof(IConfigurationImporterProvider))]
    internal class ConfigurationImporterProvider : IConfigurationImporterProvider
    {
        public IConfigurationImporter CreateImporter()
        {
            return new ConfigurationImporter(new ConfigurationXmlSerializer());
        }
    }
}
