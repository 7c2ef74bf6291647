namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Type of a <see cref="State"/>, as numbered by the configuration file's state type.
    /// </summary>
    public enum StateType
    {
        State,
        ChoiceState,
        ViewState,
        DialogState
    }
}
