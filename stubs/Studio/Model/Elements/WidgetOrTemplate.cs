// Stand-in for the Studio editor (host program, not in this repository): the source or destination of a view
// transition animation, a view (its root widget) or a view template.
using System;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    /// <summary>A view (its root widget) or a view template.</summary>
    public sealed class WidgetOrTemplate
    {
        private WidgetOrTemplate(IWidget widget, IWidgetTemplate template)
        {
            Widget = widget;
            Template = template;
        }

        public IWidget Widget { get; }

        public IWidgetTemplate Template { get; }

        public INamedModelElement Element => (INamedModelElement)Widget ?? Template;

        /// <summary>The root widget: the view, or the template's root.</summary>
        public IWidget Root => Widget ?? Template.Root;

        public static WidgetOrTemplate FromWidget(IModelElement widget) => new WidgetOrTemplate((IWidget)widget, null);

        public static WidgetOrTemplate FromTemplate(IWidgetTemplate template) => new WidgetOrTemplate(null, template);

        /// <summary>The source whose root widget this is.</summary>
        public static WidgetOrTemplate FromRoot(IWidget root) => root?.Parent is IWidgetTemplate template ? FromTemplate(template) : root == null ? null : FromWidget(root);

        public T Match<T>(Func<IWidget, T> widget, Func<IWidgetTemplate, T> template) => Widget != null ? widget(Widget) : template(Template);

        public override bool Equals(object obj) => obj is WidgetOrTemplate other && Equals(other.Element, Element);

        public override int GetHashCode() => Element?.GetHashCode() ?? 0;
    }
}
