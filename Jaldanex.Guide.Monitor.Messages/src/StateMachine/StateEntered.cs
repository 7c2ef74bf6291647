/*
 * Message with export number 49. It reports that state machine StateMachineId entered state
 * StateId, and it carries no RequestId.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.StateMachine
{
    [MessageExport(49)]
    public class StateEntered : IMessage
    {
        [SerializableProperty(1)]
        public uint StateMachineId { get; set; }

        [SerializableProperty(2)]
        public uint StateId { get; set; }
    }
}
