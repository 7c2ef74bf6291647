/*
 * Parses a configuration from a stream and exposes the resulting Model object.
 */
using System.IO;
using Jaldanex.Guide.Monitor.Model;

namespace Jaldanex.Guide.Monitor.Utilities
{
    interface IConfigurationImporter
    {
        void ReadConfiguration(Stream configStream);

        Model.Model Model { get; }
    }
}
