/*
 * Inflates ZIP channel data without prediction through the base class. For 16-bit channels it then
 * swaps byte order, and other depths are returned as inflated. CanDecode accepts any bit depth.
 */
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    [Export(typeof(IDecoder))]
    internal class ZipDecoder : ZipDecoderBase
    {
        public override byte[] Decode(byte[] data, int lines,  Channel channel)
        {
            byte[] resultData = base.Decode(data, lines, channel);

            // Only 16-bit data is swapped here. Other depths are returned exactly as the base
            // class inflated them.
            if (channel.BitDepth == 16)
            {
                EndiannessChanger.ChangeEndianness(resultData, BitDepthConverter.GetBytesPerValue(channel));
            }

            return resultData;
        }

        public override bool CanDecode(CompressionType imageDataCompression, short bitDepth)
        {
            return imageDataCompression.Equals(CompressionType.Zip);
        }
    }
}
