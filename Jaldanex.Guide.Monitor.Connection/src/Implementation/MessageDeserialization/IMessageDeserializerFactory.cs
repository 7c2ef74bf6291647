/*
 * Builds, for one message type, a delegate that reads a message of that type from a Gtf reader.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.MessageDeserialization
{
    internal interface IMessageDeserializerFactory
    {
        Func<IGtfReader, IMessage> CreateDeserializer(Type messageType);
    }
}
