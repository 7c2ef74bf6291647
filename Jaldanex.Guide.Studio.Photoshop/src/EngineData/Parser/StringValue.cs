/*
 * Stores the string given at construction and returns that same string from the AsString override.
 */
namespace Jaldanex.Guide.Studio.Photoshop.EngineData.Parser
{
    internal class StringValue : Value
    {
        private readonly string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public override string AsString()
        {
            return _value;
        }
    }
}
