// Stand-in for the Studio editor (host program, not in this repository): number and boolean values of
// model element properties.
namespace Jaldanex.Guide.Studio.Model.Elements.Value
{
    public class IntModelValue : ModelValue
    {
        public IntModelValue(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }

    public class FloatModelValue : ModelValue
    {
        public FloatModelValue(float value)
        {
            Value = value;
        }

        public float Value { get; }
    }

    public class BoolModelValue : ModelValue
    {
        private BoolModelValue(bool value)
        {
            Value = value;
        }

        public bool Value { get; }

        public static BoolModelValue FromBool(bool value)
        {
            return new BoolModelValue(value);
        }
    }
}
