namespace Jaldanex.Guide.Monitor.Messages.StateMachine
{
    public static class StateMachineFeatures
    {
        /// <summary>
        /// Use this to identify the state machine notification feature version 1
        /// </summary>
        public const uint NOTIFY_STATE_MACHINE_CHANGES = 5u;
    }
}
