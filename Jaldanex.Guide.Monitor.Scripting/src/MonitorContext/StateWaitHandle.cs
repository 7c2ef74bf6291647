namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Represent a struct query parameters to retrive the correct TaskCompletionSource
    /// in state machine context.
    /// </summary>
    internal struct StateWaitHandle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateWaitHandle"/> struct.
        /// </summary>
        /// <param name="stateMachineId">State machine id of the state</param>
        /// <param name="stateId">The state Id.</param>
        /// <param name="mode">The state machine wait mode.</param>
        public StateWaitHandle(uint stateMachineId, uint stateId, Mode mode)
        {
            this.StateMachineId = stateMachineId;
            this.StateId = stateId;
            this.Mode = mode;
        }

        /// <summary>
        /// Gets or sets the state machine id of the state
        /// </summary>
        public uint StateMachineId { get; set; }

        /// <summary>
        /// Gets or sets the the state id
        /// </summary>
        public uint StateId { get; set; }

        /// <summary>
        /// Gets or sets the mode to wait for a state.
        /// </summary>
        public Mode Mode { get; set; }
    }
}
