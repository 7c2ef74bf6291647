/*
 * Base for the ZIP-with-prediction decoders. It inflates through ZipDecoderBase, then has the
 * subclass undo the prediction in place. Each subclass claims exactly one bit depth.
 */
namespace Jaldanex.Guide.Studio.Photoshop.Utils
{
    internal abstract class ZipPredictionDecoderBase : ZipDecoderBase
    {
        protected abstract short SupportedBitDepth { get; }
        protected abstract void Unpredict(Channel channel, byte[] bytes);

        public override byte[] Decode(byte[] data, int lines,  Channel channel)
        {
            byte[] resultData = base.Decode(data, lines, channel);

            // Unpredict changes resultData in place, so the inflated buffer itself is what gets
            // returned.
            Unpredict(channel, resultData);

            return resultData;
        }

        public override bool CanDecode(CompressionType imageDataCompression, short bitDepth)
        {
            // Both the compression type and the depth must match, so the 16-bit and 32-bit
            // subclasses never claim the same channel.
            return imageDataCompression.Equals(CompressionType.ZipPrediction) && bitDepth.Equals(SupportedBitDepth);
        }
    }
}
