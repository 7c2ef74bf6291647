using System;
using System.Drawing;
using System.Linq;
using Jaldanex.Guide.Studio.Photoshop.Utils;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    /// <summary>
    /// The bounds of a text box as a descriptor gives them, in text coordinates.
    /// </summary>
    internal struct DescriptorRectangle
    {
        public static readonly DescriptorRectangle Empty = new DescriptorRectangle(0, 0, 0, 0);

        public readonly double Left;
        public readonly double Top;
        public readonly double Right;
        public readonly double Bottom;

        public DescriptorRectangle(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public bool IsEmpty()
        {
            return Right <= Left || Bottom <= Top;
        }

        /// <summary>
        /// Maps the four corners into the document and returns the rectangle around them.
        /// </summary>
        public Rectangle Transform(Transformation t)
        {
            var corners = new[] { (Left, Top), (Right, Top), (Left, Bottom), (Right, Bottom) };
            var xs = corners.Select(c => t.Xx * c.Item1 + t.Yx * c.Item2 + t.Tx).ToArray();
            var ys = corners.Select(c => t.Xy * c.Item1 + t.Yy * c.Item2 + t.Ty).ToArray();

            return Rectangle.FromLTRB((int)Math.Round(xs.Min()), (int)Math.Round(ys.Min()),
                                      (int)Math.Round(xs.Max()), (int)Math.Round(ys.Max()));
        }
    }
}
