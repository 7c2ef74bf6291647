// Stand-in for the Studio editor (host program, not in this repository): a colour value of a model element
// property.
using System.Windows.Media;

namespace Jaldanex.Guide.Studio.Model.Elements.Value
{
    public class ColorModelValue : ModelValue
    {
        public ColorModelValue(Color value)
        {
            Value = value;
        }

        public Color Value { get; }

        /// <summary>From red, green, blue and alpha, the most significant byte first.</summary>
        public static ColorModelValue FromRgba(int rgba)
        {
            return new ColorModelValue(Color.FromArgb((byte)rgba, (byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8)));
        }
    }
}
