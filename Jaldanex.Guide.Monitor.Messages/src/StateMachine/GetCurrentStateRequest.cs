/*
 * Request message with export number 54. It asks for the current state of the state machine
 * identified by uint StateMachineId.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.StateMachine
{
    [MessageExport(54)]
    public class GetCurrentStateRequest : IRequest
    {
        [SerializableProperty(1)]
        public byte RequestId { get; set; }

        [SerializableProperty(2)]
        public uint StateMachineId { get; set; }
    }
}
