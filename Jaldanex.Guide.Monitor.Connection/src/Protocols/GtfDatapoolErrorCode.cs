namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Specifies error codes for datapool operations.
    /// </summary>
    public enum GtfDatapoolErrorCode
    {
        /// <summary>
        ///     Unknown error.
        /// </summary>
        Unknown = 0,

        /// <summary>
        ///     No error, data item operation successful.
        /// </summary>
        Ok = 1,

        /// <summary>
        ///     Unknown (uncached) data item.
        /// </summary>
        CacheMiss = 2,

        /// <summary>
        ///     Unknown (uninitialized) data item.
        /// </summary>
        DataMiss = 3,

        /// <summary>
        ///     Data item of wrong type.
        /// </summary>
        WrongType = 4,

        /// <summary>
        ///     Invalid datapool context.
        /// </summary>
        InvalidContext = 5,

        /// <summary>
        ///     Wrong data item (not of type <see cref="Protocols.GtfTypeId.ListDatapoolItem" />)
        /// </summary>
        InvalidItem = 6,

        /// <summary>
        ///     Datapool item does not exist.
        /// </summary>
        NoSuchItem = 7,

        /// <summary>
        ///     Position index out of range.
        /// </summary>
        IndexOutOfRange = 8,

        /// <summary>
        ///     Unable to write to provider.
        /// </summary>
        ReadOnly = 9,

        /// <summary>
        ///     Unable to allocate data item memory.
        /// </summary>
        OutOfMemory = 10,

        /// <summary>
        ///     Wrong checksum.
        /// </summary>
        WrongChecksum = 11,

        RoutingLoop = 12,

        /// <summary>
        ///     Invalid buffer.
        /// </summary>
        InvalidBuffer = 13,

        /// <summary>
        ///     No impl for update.
        /// </summary>
        NoScript = 14
    }
}
