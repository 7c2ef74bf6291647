using System.Windows;

namespace Jaldanex.Guide.Studio.Photoshop
{
    /// <summary>
    /// Class defines a text layer in psd document.
    /// </summary>
    public class TextLayer : ILayer
    {
        /// <inheritdoc/>
        public string Name { get; set; }

        /// <inheritdoc/>
        public Int32Rect Bounds { get; set; }

        /// <summary>
        /// Gets or sets the text of this instance.
        /// </summary>
        public string Text { get; set; }

        /// <inheritdoc/>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the rotation of text
        /// </summary>
        public double Rotation { get; set; }

        /// <summary>
        /// Gets or sets the fill color of text
        /// </summary>
        public int FillColor { get; set; }

        /// <summary>
        /// Gets or sets the font size
        /// </summary>
        public float FontSize { get; set; }

        /// <summary>
        /// Gets or sets the font family
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// Indicates whether fill information contains stroke color;
        /// </summary>
        public bool HasStrokeColor { get; set; }

        /// <summary>
        /// Gets or sets the stroke color of text
        /// </summary>
        public int StrokeColor { get; set; }

        /// <summary>
        /// Gets or sets the opacity of text
        /// </summary>
        public byte Opacity { get; set; }

        public TextLayer()
        {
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
