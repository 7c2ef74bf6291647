/*
 * Response message with export number 55. It returns a 16-bit ErrorCode and the uint StateId
 * current in state machine StateMachineId, tagged with the byte RequestId.
 */
using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.StateMachine
{
    [MessageExport(55)]
    public class CurrentStateResponse : IResponse
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public UInt16 ErrorCode { get; set; }

        [SerializableProperty(3)]
        public uint StateMachineId { get; set; }

        [SerializableProperty(4)]
        public uint StateId { get; set; }
        
    }
}
