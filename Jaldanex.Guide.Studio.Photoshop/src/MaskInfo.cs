/*
 * Plain holders for layer mask data: MaskApplicator reads MaskInfo's DefaultColor and Flag,
 * EmptyLayerMaskData returns null for both masks, and LayerBlendingRangeData records where a
 * blending range block begins and its size.
 */
using System.Drawing;

namespace Jaldanex.Guide.Studio.Photoshop
{
    public class MaskInfo
    {
        public Rectangle Rectangle { get; set; }

        public byte DefaultColor { get; set; }

        public byte Flag { get; set; }
    }

    internal class LayerMaskData : ILayerMaskData
    {
        public MaskInfo LayerMask { get; set; }

        public MaskInfo UserMask { get; set; }
    }

    internal class EmptyLayerMaskData : ILayerMaskData
    {
        public MaskInfo LayerMask { get { return null; } }

        public MaskInfo UserMask { get { return null; } }
    }

    public class LayerBlendingRangeData
    {
        public long BeginPosition { get; set; }

        public int Size { get; set; }
    }
}
