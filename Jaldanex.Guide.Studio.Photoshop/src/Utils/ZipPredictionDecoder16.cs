/*
 * Undoes horizontal delta prediction for 16-bit ZIP-with-prediction channels. After the base class
 * inflates the data, the bytes are swapped so BitConverter reads whole samples. Then each row is
 * rebuilt by adding each 16-bit sample to the already-decoded sample on its left.
 */
using System;
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    [Export(typeof(IDecoder))]
    internal class ZipPredictionDecoder16 : ZipPredictionDecoderBase
    {
        protected override short SupportedBitDepth { get { return 16; }  }

        protected override void Unpredict(Channel channel, byte[] bytes)
        {
            // The swap has to happen before the delta pass, because ToUInt16 and GetBytes below
            // work on the byte order the swap produces.
            EndiannessChanger.ChangeEndianness(bytes, BitDepthConverter.GetBytesPerValue(channel));

            int height = channel.Rectangle.Height;
            // Two bytes per sample, so a row 8 pixels wide spans 16 bytes.
            int bytesPerRow = (channel.Rectangle.Width) * 2;

            for (var y = 0; y < height; y++)
            {
                DeltaDecodeLine16(bytes, y, bytesPerRow);
            }
        }

        private void DeltaDecodeLine16(byte[] bytes, int y, int width)
        {
            int lineIndex = y * width;

            for (var x = 2; x < width; x += 2)
            {
                ushort left = BitConverter.ToUInt16(bytes, lineIndex + x - 2);
                ushort right = BitConverter.ToUInt16(bytes, lineIndex + x);

                // Only the first two bytes of the int sum are copied back. On a little-endian host
                // these are the low 16 bits, so the sum wraps at 65536. For example, the row 10,
                // 5, 3 becomes 10, 15, 18.
                byte[] tempResult = BitConverter.GetBytes(left + right);
                Array.Copy(tempResult, 0, bytes, lineIndex + x, 2);
            }
        }
    }
}
