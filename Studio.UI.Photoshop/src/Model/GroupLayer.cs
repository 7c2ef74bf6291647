/*
 * A layer that holds child layers, so layers form a tree; Accept sends a visitor to its GroupLayer
 * overload.
 */
using System.Collections.Generic;
using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop.Model
{
    public class GroupLayer : ILayer
    {
        public string Name { get; set; }
        public IList<ILayer> Layers { get; private set; }

        public Int32Rect Bounds { get; set; }

        public GroupLayer()
        {
            // The list starts empty and its setter is private, so callers add children to this
            // same list rather than replace it.
            this.Layers = new List<ILayer>();
        }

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
