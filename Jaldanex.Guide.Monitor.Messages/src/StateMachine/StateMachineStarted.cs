/*
 * Message with export number 51. It carries just the uint id of the state machine that started.
 */
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.StateMachine
{
    [MessageExport(51)]
    public class StateMachineStarted : IMessage
    {
        [SerializableProperty(1)]
        public uint StateMachineId { get; set; }
    }
}
