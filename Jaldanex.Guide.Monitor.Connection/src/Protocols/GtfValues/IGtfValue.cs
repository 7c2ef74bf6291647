namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     A typed GTF value; written as its type id, then its value.
    /// </summary>
    public interface IGtfValue
    {
    }
}
