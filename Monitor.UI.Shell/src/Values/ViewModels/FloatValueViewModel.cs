/*
 * Edits float values as text. Input is accepted only if it parses as an invariant-culture float,
 * is stored as a ModelFloat, and is displayed through ConvertToFormattedString.
 */
using System.Globalization;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Utilities;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    /// <summary>
    /// View model for float values, like datapool variables or expression results.
    /// </summary>
    internal sealed class FloatValueViewModel : ValueViewModel<string, ModelString>
    {
        protected override bool Validate(string value)
        {
            return TryParseFloat(value).Success;
        }

        protected override ModelValue ConvertToModelValue(string value)
        {
            // This parses again rather than reusing Validate; ValueChanged only calls this after
            // Validate has succeeded.
            ParserResult<float> result = TryParseFloat(value);
            return new ModelFloat
            {
                Value = result.Value
            };
        }

        protected override string ConvertToDisplayedValue(ModelValue value)
        {
            return ((float)value.Value).ConvertToFormattedString();
        }

        private ParserResult<float> TryParseFloat(string value)
        {
            ParserResult<float> result = default;

            // Number style without AllowThousands allows a sign, a decimal point and surrounding
            // whitespace but no group separators or exponent. So "1.5" parses the same in every UI
            // culture, while "1,5" and "1e3" are rejected.
            result.Success = float.TryParse(
                value,
                NumberStyles.Number & ~NumberStyles.AllowThousands,
                CultureInfo.InvariantCulture,
                out result.Value);

            return result;
        }
    }
}
