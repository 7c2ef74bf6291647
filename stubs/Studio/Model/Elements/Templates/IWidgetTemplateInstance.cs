// Stand-in for the Studio editor (host program, not in this repository): an instance of a widget template.
namespace Jaldanex.Guide.Studio.Model.Elements.Templates
{
    public interface IWidgetTemplateInstance : Widget.IWidget
    {
        IWidgetTemplate Template { get; }

        System.Collections.Generic.IList<Widget.IWidget> Children { get; }
    }
}
