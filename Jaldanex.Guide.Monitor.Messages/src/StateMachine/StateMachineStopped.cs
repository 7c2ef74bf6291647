/*
 * Message with export number 52. It carries just the uint id of the state machine that stopped.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.StateMachine
{
    [MessageExport(52)]
    public class StateMachineStopped : IMessage
    {
        [SerializableProperty(1)]
        public uint StateMachineId { get; set; }
    }
}
