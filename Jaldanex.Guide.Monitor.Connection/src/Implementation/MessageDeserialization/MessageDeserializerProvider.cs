/*
 * Holds one compiled message reader per registered message type, keyed by type. All readers are
 * built eagerly in the constructor, so every registered type is compiled when this object is
 * created and later lookups are plain dictionary reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Monitor.Connection.Protocols;

namespace Jaldanex.Guide.Monitor.Connection.Implementation.MessageDeserialization
{
    [Export(typeof(MessageDeserializerProvider))]
    internal class MessageDeserializerProvider
    {
        private readonly MessageSerializationInfoProvider _serializationInfoProvider;
        private readonly IMessageDeserializerFactory _messageDeserializerFactory;
        private readonly Dictionary<Type, Func<IGtfReader, IMessage>> _readers;

        [ImportingConstructor]
        public MessageDeserializerProvider(MessageSerializationInfoProvider serializationInfoProvider,
            IMessageDeserializerFactory deserializerFactory
        )
        {
            _serializationInfoProvider = serializationInfoProvider;
            _messageDeserializerFactory = deserializerFactory;
            _readers = CreateDeserializers();
        }

        public Func<IGtfReader, IMessage> GetDeserializerFor(Type messageType)
        {
            // Throws KeyNotFoundException for a type that was not registered when this provider
            // was constructed.
            return _readers[messageType];
        }

        private Dictionary<Type, Func<IGtfReader, IMessage>> CreateDeserializers()
        {
            IEnumerable<Type> registeredMessageTypes = _serializationInfoProvider.GetRegisteredMessageTypes();
            // ToDictionary throws if the registered types contain the same type twice.
            return registeredMessageTypes.Select(type =>
                    new
                    {
                        type,
                        reader = _messageDeserializerFactory.CreateDeserializer(type)
                    }
                )
                .ToDictionary(t => t.type, t => t.reader);
        }
    }
}
