// Stand-in for the Studio editor (host program, not in this repository): where a widget stands: its view or
// template, its root widget, and whether it is drawn (visual, not a curve; non-3D: not a 3D type).
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    public static class WidgetStructure
    {
        /// <summary>The topmost widget above the part (or the part itself), or null.</summary>
        public static IWidget GetRootWidget(this IModelPart part)
        {
            return (part as IModelElement)?.ToHierarchy().OfType<IWidget>().FirstOrDefault();
        }

        /// <summary>The view the container lies in: its root widget when that is a view, else null.</summary>
        public static IWidget GetView(this IPropertyContainer container)
        {
            IWidget root = container.GetRootWidget();
            return root != null && root.IsView() ? root : null;
        }

        public static bool IsVisualWidget(this IType type)
        {
            return type != null && CurveUtils.GetTargetMember(type as IWidgetType) == null;
        }

        public static bool IsNon3DVisualWidget(this IType type)
        {
            return type.IsVisualWidget() && !type.Name.StartsWith("3D");
        }

        public static bool IsVisualWidget(this IWidget widget)
        {
            return widget != null && widget.WidgetType.IsVisualWidget();
        }

        /// <summary>The template the part lies in, or null.</summary>
        public static IWidgetTemplate GetRootTemplate(this IModelPart part)
        {
            return part.GetNearest<IWidgetTemplate>();
        }

        /// <summary>The value the template's interface gives the property (the root widget's value).</summary>
        public static ModelValue GetInterfaceValue(this IWidgetTemplate template, IWidgetPropertyHandle property)
        {
            return template.Root.GetPropertyValue(template.Root.FindPropertyByName(property.Name));
        }

        extension(IWidgetTemplate template)
        {
            /// <summary>The template's type, made of its root widget's type.</summary>
            public IType TemplateType => new Templates.TemplateType(template.Root?.WidgetType.Name, true);
        }

        extension(ITemplateType templateType)
        {
            /// <summary>The widget type the template type is made of.</summary>
            public IType TemplatedType => new WidgetType(templateType.Name);
        }

        /// <summary>The view or template a view transition animation configuration is for.</summary>
        public static WidgetOrTemplate ConvertSourceToWidgetOrTemplate(this IViewTransitionAnimationConfiguration configuration)
        {
            return WidgetOrTemplate.FromRoot(configuration.Source.Value);
        }
    }
}

namespace Jaldanex.Guide.Studio.Model.Elements.Widget.Template
{
    public static class TemplateWidgetExtensions
    {
        /// <summary>A visual template, or a widget in one.</summary>
        public static bool IsVisualTemplateOrWidgetInTemplate(this IModelPart part)
        {
            return part.GetRootTemplate()?.Root.IsVisualWidget() == true;
        }
    }
}
