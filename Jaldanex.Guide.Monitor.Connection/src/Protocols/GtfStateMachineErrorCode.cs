namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Statemachine error codes.
    /// </summary>
    public enum GtfStateMachineErrorCode
    {
        /// <summary>
        ///     No error, operation completed successfully.
        /// </summary>
        Ok = 0,

        /// <summary>
        ///     No such statemachine.
        /// </summary>
        NoSuchStateMachine = 1,

        /// <summary>
        ///     No such state.
        /// </summary>
        NoSuchState = 2,

        /// <summary>
        ///     Not running statemachine.
        /// </summary>
        NotRunningStateMachine = 3
    }
}
