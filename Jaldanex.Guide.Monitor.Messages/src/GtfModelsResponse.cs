/*
 * Response message with export number 3. It returns a byte RequestId and a list of model ids as
 * strings, paired by name with ListGtfModels (export number 2).
 */
using System;
using System.Collections.Generic;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages
{
    [MessageExport(3)]
    public class GtfModelsResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableArrayProperty(2, typeof(UInt16))]
        public List<string> ModelIds { get; set; }
    }
}
