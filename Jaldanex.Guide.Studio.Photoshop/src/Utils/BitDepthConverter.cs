/*
 * Derives byte counts from a channel's bit depth and width, and reverses the byte order of each
 * value in a buffer in place.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    internal static class BitDepthConverter
    {
        public static int GetBytesPerValue(Channel channel)
        {
            return channel.BitDepth / 8;
        }

        public static int GetBytesPerRow(Channel channel)
        {
            return checked(channel.Rectangle.Width * GetBytesPerValue(channel));
        }
    }

    internal static class EndiannessChanger
    {
        /// <summary>
        /// Reverses the bytes of each value in place.
        /// </summary>
        public static void ChangeEndianness(byte[] data, int bytesPerValue)
        {
            // A tail shorter than bytesPerValue is left as it is; for example, 7 bytes at 2 per
            // value reverse three pairs and keep the last byte.
            for (int i = 0; i + bytesPerValue <= data.Length; i += bytesPerValue)
            {
                System.Array.Reverse(data, i, bytesPerValue);
            }
        }
    }
}
