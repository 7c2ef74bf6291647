/*
 * Sealed scalar value types for bool, Color, float, int and string, each storing its value through
 * ScalarModelValue<T>.Value. Parameterless constructors set a default: false, an opaque
 * equal-channel color, 0, 0 or the empty string.
 */
using System.Windows.Media;

namespace Jaldanex.Guide.Monitor.Model.Value
{
    public sealed class ModelBool : ScalarModelValue<bool>
    {
        public ModelBool(bool value)
        {
            // Value boxes the argument; the setter skips the store when it equals the current
            // field and otherwise casts back to T.
            Value = value;
        }

        public ModelBool() : this(false)
        {
        }
    }

    public sealed class ModelColor : ScalarModelValue<Color>
    {
        public ModelColor(Color value)
        {
            Value = value;
        }

        public ModelColor()
        {
            // A of 0xFF makes the color fully opaque, and R, G and B are equal.
            Value = new Color()

            {
                R = 0xA9,
                G = 0xA9,
                B = 0xA9,
                A = 0xFF
            };
        }
    }
    public sealed class ModelFloat : ScalarModelValue<float>
    {
        public ModelFloat(float value)
        {
            Value = value;
        }

        public ModelFloat() : this(0.0f)
        {
        }
    }

    public sealed class ModelInteger : ScalarModelValue<int>
    {
        public ModelInteger(int value)
        {
            Value = value;
        }

        public ModelInteger() : this(0)
        {
        }
    }

    public sealed class ModelString : ScalarModelValue<string>
    {
        public ModelString(string value)
        {
            Value = value;
        }

        public ModelString() : this(string.Empty)
        {
        }
    }
}
