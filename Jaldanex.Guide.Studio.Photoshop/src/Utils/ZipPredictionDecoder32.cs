/*
 * Undoes prediction for 32-bit ZIP-with-prediction channels. Each row is first delta-decoded byte
 * by byte across the whole row. The row holds four planes, each width bytes long, and one byte is
 * taken from each plane to put each value's four bytes back together. The rebuilt row is written
 * back into the same buffer.
 */
using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    [Export(typeof(IDecoder))]
    internal class ZipPredictionDecoder32 : ZipPredictionDecoderBase
    {
        protected override short SupportedBitDepth { get { return 32; }  }

        protected override void Unpredict(Channel channel, byte[] bytes)
        {
            int height = channel.Rectangle.Height;
            int width = channel.Rectangle.Width;
            // Four bytes per value, so a row 8 pixels wide spans 32 bytes, laid out as four 8-byte
            // planes.
            int bytesPerRow = width * 4;

            for (var y = 0; y < height; y++)
            {
                DeltaDecodeLine32(bytes, y, bytesPerRow);
                // The delta pass must run before the reorder, because the prediction works on the
                // byte planes and not on assembled values.
                ReorderWordStripes(bytes, width, y, bytesPerRow);
            }
        }

        private void ReorderWordStripes(byte[] bytes, int width, int y, int bytesPerRow)
        {
            var tempResult = new byte[bytesPerRow];

            int index = y * bytesPerRow;

            for (var x = 0; x < width; x++)
            {
                int offsetRemove = index;
                int offsetGreen = index + width;
                int offsetBlue = index + width * 2;
                int offsetAlpha = index + width * 3;
                // The byte from plane 0 becomes the most significant. BitConverter.GetBytes below
                // writes the int in the host's byte order.
                int pixel = (bytes[x + offsetRemove] << 24) | (bytes[x + offsetGreen] << 16) | (bytes[x + offsetBlue] << 8) | bytes[x + offsetAlpha];
                Array.Copy(BitConverter.GetBytes(pixel), 0, tempResult, x * 4, 4);
            }

            // A temporary row buffer is used because reading the planes and writing the assembled
            // values in place would overwrite plane bytes that have not been read yet.
            Array.Copy(tempResult, 0, bytes, y * bytesPerRow, bytesPerRow);
        }

        private void DeltaDecodeLine32(byte[] bytes, int y, int width)
        {
            int lineIndex = y * width;

            for (var x = 1; x < width; x++)
            {
                byte left = bytes[lineIndex + x - 1];
                byte right = bytes[lineIndex + x];

                // The byte cast wraps modulo 256. For example, left 200 plus delta 100 stores 44.
                var tempResult = (byte)(left + right);
                bytes[lineIndex + x] = tempResult;
            }
        }
    }
}
