/*
 * Null byte that ends strings, and its size in bytes, one.
 */
namespace Jaldanex.Guide.Monitor.Connection.Protocols
{
    internal static class SerializationConstants
    {
        internal const byte STRING_TERMINATOR = 0;
        internal const int SIZEOF_STRING_TERMINATOR = 1;
    }
}
