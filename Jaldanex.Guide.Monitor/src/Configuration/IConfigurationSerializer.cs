using System.IO;

namespace Jaldanex.Guide.Monitor.Configuration
{
    /// <summary>
    /// Reads a Monitor configuration file.
    /// </summary>
    public interface IConfigurationSerializer
    {
        /// <summary>
        /// Reads the configuration from the stream.
        /// </summary>
        /// <exception cref="ConfigurationException">The file is malformed or lacks a required field.</exception>
        gtf_monitor_config Deserialize(Stream stream);
    }
}
