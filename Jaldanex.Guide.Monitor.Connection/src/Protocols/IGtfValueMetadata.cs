namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Interface for exposure of gtf value meta information
    /// </summary>
    public interface IGtfValueMetadata
    {
        /// <summary>
        ///     Name of the type being exposed
        /// </summary>
        string GtfTypeName { get; }

        /// <summary>
        ///     Id of the type being exposed
        /// </summary>
        GtfTypeId GtfTypeId { get; }
    }
}
