namespace Jaldanex.Guide.Monitor.Connection.Protocols.GtfValues
{
    /// <summary>
    ///     A value of a type id that no GTF value class is configured for: its raw bytes.
    /// </summary>
    public class GtfUnknown : IGtfValue
    {
        public GtfUnknown(byte[] value)
        {
            Value = value;
        }

        public byte[] Value { get; }
    }
}
