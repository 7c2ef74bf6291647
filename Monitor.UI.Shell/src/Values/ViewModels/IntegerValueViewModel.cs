/*
 * Edits integer values as text. The string must parse as an int to be accepted, is stored as a
 * ModelInteger, and model values are displayed through their ToString.
 */
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    /// <summary>
    /// View model for integer values, like datapool variables or expression results.
    /// </summary>
    internal sealed class IntegerValueViewModel : ValueViewModel<string, ModelString>
    {
        /// <inheritdoc />
        protected override bool Validate(string displayValue)
        {
            return TryParseInt(displayValue).Success;
        }

        /// <inheritdoc />
        protected override ModelValue ConvertToModelValue(string displayValue)
        {
            ParserResult<int> result = TryParseInt(displayValue);
            return new ModelInteger
            {
                Value = result.Value
            };
        }

        /// <inheritdoc />
        protected override string ConvertToDisplayedValue(ModelValue value)
        {
            // A null model value gives a null display string instead of throwing.
            if (value == null)
            {
                return null;
            }
            return value.Value.ToString();
        }

        private ParserResult<int> TryParseInt(string value)
        {
            ParserResult<int> result = default;

            // This uses the current culture and the default integer style, unlike the
            // invariant-culture float parser. For example, "12", "-3" and " 7 " parse, but "1,000"
            // and "2.5" do not.
            result.Success = int.TryParse(value, out result.Value);

            return result;
        }
    }
}
