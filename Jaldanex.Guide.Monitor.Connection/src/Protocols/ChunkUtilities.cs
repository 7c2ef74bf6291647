/*
 * Shared constants for chunked transfers: a flag for whether more chunks follow, and a one-byte
 * string terminator.
 */
namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    public static class ChunkUtilities
    {
        #region Constants
        /// <summary>
        /// The flag is inverted: true marks the last chunk.
        /// </summary>
        internal const bool MORE_CHUNKS_AVAILABLE   = false;
        internal const bool NO_MORE_CHUNKS_AVAILABLE = true;

        internal const byte STRING_TERMINATOR         = 0x00; //transferred within chunks data
        #endregion

        internal const int SIZEOF_STRING_TERMINATOR = 1;
    }
}
