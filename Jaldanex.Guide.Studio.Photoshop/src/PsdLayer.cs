using System.Collections.Generic;
using System.Drawing;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop
{
    /// <summary>
    /// One layer record of a .psd file, with its channels and what the additional layer info tells
    /// (type, Unicode name, text).
    /// </summary>
    public class PsdLayer
    {
        private const byte HIDDEN_FLAG = 0x02;

        private byte _flag;

        public PsdLayer()
        {
            Channels = new List<Channel>();
            IsVisible = true;
        }

        public string Name { get; set; }

        public LayerType LayerType { get; set; }

        public Rectangle Rectangle { get; set; }

        public short ChannelsCount { get; set; }

        public IList<Channel> Channels { get; set; }

        public string BlendModeKey { get; set; }

        public byte Opacity { get; set; }

        public byte Clipping { get; set; }

        /// <summary>
        /// Gets or sets the layer flags; setting them sets <see cref="IsVisible"/> from the hidden bit.
        /// </summary>
        public byte Flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                IsVisible = (value & HIDDEN_FLAG) == 0;
            }
        }

        public bool IsVisible { get; set; }

        public int ExtraDataLength { get; set; }

        public ILayerMaskData LayerMaskData { get; set; }

        public LayerBlendingRangeData LayerBlendingRangeData { get; set; }

        public long PositionOfChannelData { get; set; }

        public string Text { get; set; }

        public Transformation Transformation { get; set; }

        public float FontSize { get; set; }

        public string FontFamily { get; set; }

        public int FillColor { get; set; }

        public bool HasStrokeColor { get; set; }

        public int StrokeColor { get; set; }
    }
}
