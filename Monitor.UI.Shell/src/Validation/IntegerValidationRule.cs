/*
 * A WPF validation rule that accepts input only when it parses as an int, and otherwise fails with
 * a message naming the expected type.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Jaldanex.Guide.Monitor.Ui.Validation
{
    public class IntegerValidationRule : ValidationRule
    {
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Non-string values become null and fail; "42" passes, "4.2" fails.
            bool isValid = int.TryParse(value as string, out _);
            string errorMessage = string.Format(CultureInfo.CurrentCulture, "Value '{0}' is not a valid '{1}'", value, typeof(int));
            return new ValidationResult(isValid, errorMessage);
        }
    }
}
