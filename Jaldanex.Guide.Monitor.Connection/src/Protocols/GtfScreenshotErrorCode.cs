namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    /// <summary>
    ///     Screenshot error codes.
    /// </summary>
    public enum GtfScreenshotErrorCode
    {
        /// <summary>
        ///     No error, screenshot has been taken.
        /// </summary>
        Ok = 0,

        /// <summary>
        ///     No such scene id.
        /// </summary>
        NoSuchSceneId,

        /// <summary>
        ///     Frame buffer is not valid.
        /// </summary>
        FrameBufferNotValid,

        /// <summary>
        ///     Frame buffer is not enabled.
        /// </summary>
        FrameBufferNotEnabled
    }
}
