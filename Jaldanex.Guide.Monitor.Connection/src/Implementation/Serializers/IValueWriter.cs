/*
 * Writes one value to a Gtf writer, as described by the serialization info.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.Serializers
{
    internal interface IValueWriter
    {
        void Serialize(IGtfWriter writer, SerializationInfo info);
    }
}
