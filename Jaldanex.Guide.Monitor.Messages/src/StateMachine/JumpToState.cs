using System;
using Jaldanex.Guide.Monitor.Connection.Protocols;
using Jaldanex.Guide.Monitor.Connection.Protocols.Attributes;

namespace Jaldanex.Guide.Monitor.Messages.StateMachine
{
    /// <summary>
    ///     Jump to a specific state in a given state machine.
    /// </summary>
    [MessageExport(53)]
    public class JumpToState : IMessage
    {
        /// <summary>
        ///     Gets or sets the id of the state machine.
        /// </summary>
        [SerializableProperty(1)]
        public uint StateMachineId { get; set; }

        /// <summary>
        ///     Gets or sets the id of the state that will be jumped to.
        /// </summary>
        [SerializableProperty(2)]
        public uint StateId { get; set; }

        /// <summary>
        ///     Gets or sets the flags to be used in this process.
        /// </summary>
        [SerializableProperty(3)]
        public uint Flags { get; set; }
    }
}
