using System.Collections.Generic;
using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop
{
    /// <summary>
    /// Class defines a group layer in psd document.
    /// </summary>
    public class GroupLayer : ILayer
    {
        /// <inheritdoc/>
        public string Name { get; set; }

        /// <summary>
        /// Gets the child layers of this group.
        /// </summary>
        public IList<ILayer> Layers { get; private set; }

        /// <inheritdoc/>
        public Int32Rect Bounds { get; set; }

        /// <inheritdoc/>
        public bool Visible { get; set; }

        public GroupLayer()
        {
            Layers = new List<ILayer>();
            Visible = true;
        }

        /// <inheritdoc/>
        public void Accept(ILayerVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public TResult Accept<TResult>(ILayerVisitor<TResult> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
