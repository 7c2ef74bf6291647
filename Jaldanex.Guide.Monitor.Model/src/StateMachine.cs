using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Represents a state machine used in Guide
    /// </summary>
    public class StateMachine
    {
        /// <summary>
        /// Constructor for StateMachine <see cref="StateMachine"/>
        /// </summary>
        /// <param name="name">The name of the state machine.</param>
        /// <param name="id">Unique identifier of the state machine.</param>
        /// <param name="type">Type of the state machine.</param>
        /// <param name="children">Children of the state machine.</param>
        public StateMachine(string name, int id, StateMachineType type, IEnumerable<State> children)
        {
            Name = name;
            Id = id;
            Type = type;
            Children = children;
        }

        /// <summary>
        /// Name of the state machine (used for display/debugging).
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Unique identifier of the state machine.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Type of the state machine.
        /// </summary>
        public StateMachineType Type { get; }

        /// <summary>
        /// List of child states.
        /// </summary>
        public IEnumerable<State> Children { get; }
    }
}
