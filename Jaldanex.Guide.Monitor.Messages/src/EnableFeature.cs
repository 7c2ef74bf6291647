/*
 * Message with export number 1. It turns the feature with the given uint FeatureId on or off;
 * StateMachineFeatures defines feature id 5.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages
{
    [MessageExport(1)]
    public class EnableFeature : IMessage
    {
        [SerializableProperty(1)]
        public Boolean Enabled { get; set; }

        [SerializableProperty(2)]
        public uint FeatureId { get; set; }

    }
}
