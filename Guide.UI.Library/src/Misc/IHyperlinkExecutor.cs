/*
 * Takes a hyperlink as a plain string and starts it.
 */
namespace Jaldanex.Guide.Ui.Misc
{
    public interface IHyperlinkExecutor
    {
        void Start(string hyperlink);
    }
}
