// Stand-in for the Studio editor (host program, not in this repository): a template of a whole view.
namespace Jaldanex.Guide.Studio.Model.Elements.View
{
    public interface IViewTemplate : IWidgetTemplate
    {
    }
}
