// Stand-in for the Studio editor (host program, not in this repository): the type of a widget (a target
// type such as GtfImage or a curve type).
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.TargetTypes
{
    public interface IWidgetType : IType
    {
    }

    public class WidgetType : ModelType, IWidgetType
    {
        public WidgetType(string name) : base(name)
        {
        }
    }
}
