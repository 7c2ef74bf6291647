/*
 * Supplies IConfigurationImporter instances through its single CreateImporter method.
 */
namespace Jaldanex.Guide.Monitor.Utilities
{
    interface IConfigurationImporterProvider
    {
        IConfigurationImporter CreateImporter();
    }
}
