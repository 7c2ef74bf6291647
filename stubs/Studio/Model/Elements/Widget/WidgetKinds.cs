// Stand-in for the Studio editor (host program, not in this repository): root widgets (a view's or
// template's top widget) and curve types (the widget types of animation curves).
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    public static class WidgetKinds
    {
        /// <summary>The widget has no widget above it.</summary>
        public static bool IsRootWidget(this IWidget widget)
        {
            return !(widget.Parent is IWidget);
        }
    }
}

namespace Jaldanex.Guide.Studio.Model.StandardTypes
{
    public static class TypeManagerWidgetExtensions
    {
        public static bool IsCurveType(this ITypeManager typeManager, IWidgetType widgetType)
        {
            return Elements.Widget.CurveUtils.GetTargetMember(widgetType) != null;
        }
    }
}
