// Stand-in for the Studio editor (host program, not in this repository): the elements of a project's
// model, a view or view template, and the walks up and down the model.
using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public interface IModelElement : IModelPart
    {
        ObjectId Id { get; }

        IModelElement Parent { get; }

        IType ResolveType(IProjectContext projectContext);

        /// <summary>Raised when the element is taken from the model.</summary>
        event System.EventHandler<LifeCycleEventArgs> LifeCycleChanged;
    }

    public interface INamedModelElement : IModelElement
    {
        string Name { get; }
    }

    /// <summary>A named part of the model.</summary>
    public interface IElement : INamedModelElement
    {
    }

    public interface IWidgetTemplate : INamedModelElement
    {
        Widget.IWidget Root { get; }
    }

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

    public static class ModelElementExtensions
    {
        /// <summary>The element's ancestors and the element itself, the outermost first.</summary>
        public static IEnumerable<IModelElement> ToHierarchy(this IModelPart part)
        {
            var hierarchy = new List<IModelElement>();
            for (IModelElement current = part as IModelElement; current != null; current = current.Parent)
            {
                hierarchy.Insert(0, current);
            }

            return hierarchy;
        }

        /// <summary>The element's descendants of that kind.</summary>
        public static IEnumerable<T> Collect<T>(this IModelElement element)
        {
            return element is ModelElement modelElement ? modelElement.Descendants().OfType<T>() : Enumerable.Empty<T>();
        }
    }
}
