using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop
{
    public interface ILayer
    {
        /// <summary>
        /// Gets or sets the name of this instance.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the bounds of the layer.
        /// </summary>
        Int32Rect Bounds { get; set; }

        /// <summary>
        /// Gets or sets the visibility of this instance.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Accepts a visitor.
        /// </summary>
        /// <param name="visitor">The visitor to accept.</param>
        void Accept(ILayerVisitor visitor);

        /// <summary>
        /// Accepts a visitor that returns a result.
        /// </summary>
        /// <param name="visitor">The visitor to accept.</param>
        TResult Accept<TResult>(ILayerVisitor<TResult> visitor);
    }
}
