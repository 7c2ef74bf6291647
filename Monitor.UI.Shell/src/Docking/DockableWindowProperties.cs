/*
 * Carries a saved layout entry's title and content id to the restore command, which puts the
 * window it creates in Content.
 */
namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    internal class DockableWindowProperties
    {
        public DockableWindowProperties(string title, string contentId)
        {
            ContentId = contentId;
            Title = title;
        }

        public string ContentId { get; private set; }
        public string Title { get; private set; }
        public IDockableWindowViewModel Content { get; set; }
    }
}
