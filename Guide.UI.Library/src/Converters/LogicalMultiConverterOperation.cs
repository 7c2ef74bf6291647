/*
 * Chooses whether several boolean inputs are combined with Or or with And.
 */
namespace Jaldanex.Guide.Ui.Converters
{
    public enum LogicalMultiConverterOperation
    {
        Or,
        And,
    }
}
