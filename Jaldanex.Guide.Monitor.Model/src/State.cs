using System.Collections.Generic;

namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Represents a state used in Statemachines
    /// </summary>
    public class State
    {
        /// <summary>
        /// Constructor for State <see cref="State"/>
        /// </summary>
        public State(string name, int id, int parentId, StateType stateType, IEnumerable<State> children)
        {
            Name = name;
            Id = id;
            ParentId = parentId;
            StateType = stateType;
            Children = children;
        }

        /// <summary>
        /// Name of the state (used for display/debugging).
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Type of state.
        /// </summary>
        public StateType StateType { get; }

        /// <summary>
        /// Identifier for parent state.
        /// </summary>
        public int ParentId { get; }
            
        /// <summary>
        /// Unique identifier of the state.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// List of children
        /// </summary>
        public IEnumerable<State> Children { get; }
    }
}
