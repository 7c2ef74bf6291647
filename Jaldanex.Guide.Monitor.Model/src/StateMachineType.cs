namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Type of a <see cref="StateMachine"/>, as numbered by the configuration file's state machine type.
    /// </summary>
    public enum StateMachineType
    {
        Logic,
        Haptic,
        Speech
    }
}
