using System.Drawing;

namespace Jaldanex.Guide.Studio.Photoshop
{
    /// <summary>
    /// One channel of a layer: id (0.. colour, -1 transparency, -2 layer mask, -3 user mask), where
    /// its data lies in the file, and its decoded image once read.
    /// </summary>
    public class Channel
    {
        public short ChannelId { get; set; }

        public int ChannelDataLength { get; set; }

        public Rectangle Rectangle { get; set; }

        public short BitDepth { get; set; }

        public ChannelImageData ImageData { get; set; }

        public IChannelImage ChannelImage { get; set; }
    }

    public class ChannelImageData
    {
        public CompressionType Compression { get; set; }

        public long StartPosition { get; set; }
    }

    internal class ChannelImage : IChannelImage
    {
        public byte[] Data { get; set; }
    }

    internal class EmptyChannelImage : IChannelImage
    {
        public byte[] Data { get; } = new byte[0];
    }
}
