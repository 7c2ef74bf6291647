// Stand-in for the Studio editor (host program, not in this repository): a reference as a model part (the
// referenced part, below the part that refers to it), and its two sides.
using System.ComponentModel;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public class ReferencePart : IModelPart
    {
        public ReferencePart(IModelPart referencedPart)
        {
            ReferencedPart = referencedPart;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IModelPart ReferencedPart { get; }

        /// <summary>The part that refers.</summary>
        public IModelPart Parent { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ReferencePart other && Equals(other.ReferencedPart, ReferencedPart) && Equals(other.Parent, Parent);
        }

        public override int GetHashCode()
        {
            return (ReferencedPart?.GetHashCode() ?? 0) ^ (Parent?.GetHashCode() ?? 0);
        }
    }

    public static class ReferencePartExtensions
    {
        /// <summary>The part a reference part refers to, as T, or null.</summary>
        public static T GetReferencedPart<T>(this IModelPart part) where T : class, IModelPart
        {
            return (part as ReferencePart)?.ReferencedPart as T;
        }

        /// <summary>The part that refers (a reference part's parent), as T, or null.</summary>
        public static T GetReferencingPart<T>(this IModelPart part) where T : class, IModelPart
        {
            return (part as ReferencePart)?.Parent as T;
        }
    }
}
