/*
 * A leaf layer carrying visibility, opacity and an image file path beside its bounds; Accept sends
 * a visitor to its ImageLayer overload.
 */
using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop.Model
{
    public class ImageLayer : ILayer
    {
        public string Name { get; set; }
        public Int32Rect Bounds { get; set; }
        public bool IsVisible { get; set; }
        /// <summary>
        /// Opacity is stored as a byte, so it ranges from 0 to 255.
        /// </summary>
        public byte Opacity { get; set; }
        public string ImagePath { get; set; }

        public void Accept(ILayerVisitor visitor)
        {
            visitor.Visit(this);
        }

        public TResult Accept<TResult>(ILayerVisitor<TResult> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
