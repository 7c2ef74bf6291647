/*
 * Shared inflate step for the ZIP-based decoders. It skips the two-byte zlib header, runs
 * DeflateStream over the rest, and fills a buffer of exactly bytes per row times channel height.
 * Subclasses decide which compression and depth they claim, and may post-process the result.
 */
using System;
using System.IO;
using System.IO.Compression;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    internal abstract class ZipDecoderBase : IDecoder
    {
        public abstract bool CanDecode(CompressionType imageDataCompression, short depth);

        public virtual byte[] Decode(byte[] data, int lines, Channel channel)
        {
            // Empty input throws ArgumentException before any stream is opened.
            Precondition.Requires<ArgumentException>(!data.IsEmpty(), "Cannot decode empty image");
            byte[] result;

            using (var dataStream = new MemoryStream(data))
            {
                // DeflateStream reads raw deflate data, so the two zlib header bytes must be
                // skipped first or inflation fails.
                SkipZLibHeader(dataStream);
                // leaveOpen is true, so disposing the deflate stream leaves the memory stream to
                // its own using block.
                using (var deflateStream = new DeflateStream(dataStream, CompressionMode.Decompress, true))
                {
                    int bytesPerRow = BitDepthConverter.GetBytesPerRow(channel);
                    int heightOfChannel = channel.Rectangle.Height;
                    // The output size comes from the channel, not from the compressed data. For
                    // example, 100 bytes per row and a height of 50 give 5000 bytes, and checked
                    // makes an overflowing product throw.
                    var length = checked(bytesPerRow * heightOfChannel);

                    result = new byte[length];

                    int read = deflateStream.Read(result, 0, length);
                    // Read may return fewer bytes than asked for, so reading repeats until the
                    // buffer is full or a read returns 0. Any unfilled tail stays zero.
                    for (int count = read; read < length && count > 0; read += count)
                    {
                        count = deflateStream.Read(result, read, length - read);
                    }
                }
            }

            return result;
        }

        private void SkipZLibHeader(Stream dataStream)
        {
            //SKIP 2 BYTES OF INFORMATION ABOUT ZLIB 
            dataStream.Seek(2, SeekOrigin.Current);
        }
    }
}
