// Stand-in for the Studio editor (host program, not in this repository): the elements of a project's
// model, with the walks from the project down to an element and from an element down to its descendants.
using System.Collections.Generic;
using System.Linq;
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

    public static class ModelElementExtensions
    {
        /// <summary>The element's ancestors and the element itself, the outermost first; none for a part that is no element.</summary>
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
