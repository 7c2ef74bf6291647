namespace Jaldanex.Guide.Monitor.Connection
{
    /// <summary>
    ///     Result type of a task that completes without a value.
    /// </summary>
    internal sealed class VoidTaskResult
    {
    }
}
