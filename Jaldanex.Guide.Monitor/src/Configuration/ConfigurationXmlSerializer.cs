/*
 * Builds the gtf_monitor_config object graph with XmlSerializer through a reader that validates
 * each element against a schema embedded in the assembly. Any XML or schema error that surfaces as
 * an InvalidOperationException is rethrown as a ConfigurationException.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Jaldanex.Guide.Monitor.Configuration
{
    /// <summary>
    /// Reads the XML configuration file, checked against the embedded gtf_monitor_config.xsd.
    /// </summary>
    public class ConfigurationXmlSerializer : IConfigurationSerializer
    {
        private const string SchemaResourceName = "Jaldanex.Guide.Monitor.Configuration.gtf_monitor_config.xsd";

        /// <summary>
        /// The serializer is built once and shared, since constructing an XmlSerializer for a type
        /// is costly.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(gtf_monitor_config));

        public gtf_monitor_config Deserialize(Stream stream)
        {
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            using (var schemaStream = typeof(ConfigurationXmlSerializer).Assembly.GetManifestResourceStream(SchemaResourceName))
            {
                // The schema is reloaded from the resource on every call. With
                // ValidationType.Schema and no handler, the reader throws at the first element
                // that breaks it.
                settings.Schemas.Add(XmlSchema.Read(schemaStream, null));
            }

            try
            {
                using (var reader = XmlReader.Create(stream, settings))
                {
                    return (gtf_monitor_config)Serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException exception)
            {
                // XmlSerializer wraps the XML and schema errors; their message says what and where.
                var message = exception.InnerException?.Message ?? exception.Message;
                // The original exception stays as the inner exception, so the full XML or schema
                // error remains reachable.
                throw new ConfigurationException("Invalid configuration file: " + message, exception);
            }
        }
    }
}
