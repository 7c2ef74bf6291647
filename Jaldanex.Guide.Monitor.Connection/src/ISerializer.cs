/*
 * Converts a whole message to or from Gtf binary form through a writer or reader.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection
{
    internal interface ISerializer
    {
        void Serialize(IGtfWriter writer, IMessage message);

        IMessage Deserialize(IGtfReader reader);
    }
}
