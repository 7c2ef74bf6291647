/*
 * Lets each formatted-text element hand itself to a visitor and return that visitor's result of
 * type T.
 */
namespace Jaldanex.Guide.Ui.Controls.Formatting
{
    public interface IFormattedStringElement
    {
        T Accept<T>(IFormattedStringElementVisitor<T> visitor);
    }
}
