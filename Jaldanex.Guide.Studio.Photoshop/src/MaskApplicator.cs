/*
 * Folds a layer mask into a layer's transparency channel, in place, by multiplying each
 * transparency sample by the mask value at the same document position. It also supplies GetSample,
 * the 0..1 sample reader the channel combiner uses.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;

namespace Jaldanex.Guide.Studio.Photoshop
{
    /// <summary>
    /// Multiplies a layer's transparency channel by its layer mask; outside the mask's rectangle the
    /// mask's default colour applies. A mask flagged as disabled is ignored.
    /// </summary>
    [Export(typeof(IMaskApplicator))]
    internal class MaskApplicator : IMaskApplicator
    {
        /// <summary>
        /// Bit 1 of the mask flags; when set, ApplyMask returns without changing anything.
        /// </summary>
        private const byte MASK_DISABLED_FLAG = 0x02;

        public void ApplyMask(PsdLayer psdLayer, Channel maskChannel, Channel channelImage)
        {
            MaskInfo mask = psdLayer.LayerMaskData?.LayerMask;
            if (mask == null || (mask.Flag & MASK_DISABLED_FLAG) != 0)
            {
                return;
            }

            Rectangle layerRect = channelImage.Rectangle;
            Rectangle maskRect = maskChannel.Rectangle;
            byte[] alpha = channelImage.ChannelImage.Data;
            byte[] maskData = maskChannel.ChannelImage.Data;
            // The mask data is indexed with the transparency channel's sample size.
            int bytes = channelImage.BitDepth / 8;

            for (int y = 0; y < layerRect.Height; y++)
            {
                for (int x = 0; x < layerRect.Width; x++)
                {
                    // Both rectangles are in document coordinates, so the mask position is the
                    // pixel's absolute position minus the mask's origin. Example: layer at X 10,
                    // mask at X 12: layer column 0 maps to mask column -2, outside, so
                    // DefaultColor applies; 0 clears the alpha, 255 keeps it.
                    int maskX = layerRect.X + x - maskRect.X;
                    int maskY = layerRect.Y + y - maskRect.Y;
                    bool inside = maskX >= 0 && maskY >= 0 && maskX < maskRect.Width && maskY < maskRect.Height;
                    double maskValue = inside
                        ? GetSample(maskData, (maskY * maskRect.Width + maskX) * bytes, bytes)
                        : mask.DefaultColor / 255.0;

                    int index = (y * layerRect.Width + x) * bytes;
                    SetSample(alpha, index, bytes, GetSample(alpha, index, bytes) * maskValue);
                }
            }
        }

        /// <summary>
        /// A value from 0 to 1; 16-bit and 32-bit values are little-endian after decoding.
        /// </summary>
        internal static double GetSample(byte[] data, int index, int bytes)
        {
            switch (bytes)
            {
                case 1: return data[index] / 255.0;
                case 2: return BitConverter.ToUInt16(data, index) / 65535.0;
                // 32-bit samples are floats clamped to 0..1; SetSample writes the same encodings
                // back, so 0.5 at 16 bits becomes 32768.
                default: return Math.Max(0, Math.Min(1, BitConverter.ToSingle(data, index)));
            }
        }

        private static void SetSample(byte[] data, int index, int bytes, double value)
        {
            switch (bytes)
            {
                case 1:
                    data[index] = (byte)Math.Round(value * 255);
                    break;
                case 2:
                    Array.Copy(BitConverter.GetBytes((ushort)Math.Round(value * 65535)), 0, data, index, 2);
                    break;
                default:
                    Array.Copy(BitConverter.GetBytes((float)value), 0, data, index, 4);
                    break;
            }
        }
    }
}
