// Stand-in for the Studio editor (host program, not in this repository): the elements of a project's
// model, with the walk from the project down to an element.
using System.Collections.Generic;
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

    public interface IWidgetTemplate : INamedModelElement
    {
        Widget.IWidget Root { get; }
    }

    public static class ModelElementExtensions
    {
        /// <summary>The element's ancestors and the element itself, the outermost first.</summary>
        public static IEnumerable<IModelElement> ToHierarchy(this IModelElement element)
        {
            var hierarchy = new List<IModelElement>();
            for (IModelElement current = element; current != null; current = current.Parent)
            {
                hierarchy.Insert(0, current);
            }

            return hierarchy;
        }
    }
}
