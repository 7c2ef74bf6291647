/*
 * Declares one Visit overload per formatted-text element kind, so a single visitor producing T
 * covers every element type listed here.
 */
namespace Jaldanex.Guide.Ui.Controls.Formatting
{
    /// <summary>
    /// Because T is declared out, a visitor returning a derived type, such as string, can be used
    /// where a visitor returning object is expected.
    /// </summary>
    public interface IFormattedStringElementVisitor<out T>
    {
        T Visit(TextRun run);
        T Visit(Bold run);
        T Visit(Italic run);
        T Visit(Hyperlink span);
        T Visit(BulletList bulletList);
        T Visit(NewLine run);
    }
}
