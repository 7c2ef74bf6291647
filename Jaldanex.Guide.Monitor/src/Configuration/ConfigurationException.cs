using System;

namespace Jaldanex.Guide.Monitor.Configuration
{
    /// <summary>
    /// A Monitor configuration file that cannot be read.
    /// </summary>
    public class ConfigurationException : Exception
    {
        public ConfigurationException(string message) : base(message)
        {
        }

        public ConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
