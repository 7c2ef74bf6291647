/*
 * Leaf layer that stores a path to its picture and hands visitors to their ImageLayer overload.
 */
using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop
{
    public class ImageLayer : ILayer
    {
        public string ImagePath { get; set; }

        public string Name { get; set; }

        public Int32Rect Bounds { get; set; }

        public bool Visible { get; set; }

        public ImageLayer()
        {
            // Layers start visible, so an importer only needs to set Visible to hide one.
            Visible = true;
        }

        /// <inheritdoc/>
        public void Accept(ILayerVisitor visitor)
        {
            // Here this is typed ImageLayer, which picks the matching Visit overload.
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public TResult Accept<TResult>(ILayerVisitor<TResult> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
