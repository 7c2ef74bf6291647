// Stand-in for the Studio editor (host program, not in this repository): a value that links to a widget
// property (what an animation curve animates), the type of a plain or linked value, and whether an animation
// target is still in the model.
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Value
{
    public class PropertyLinkModelValue : ModelValue
    {
        public PropertyLinkModelValue(IPropertyContainer target, IWidgetPropertyHandle property)
        {
            Target = target;
            Property = property;
        }

        public IPropertyContainer Target { get; }

        public IWidgetPropertyHandle Property { get; }

        public override bool Equals(object obj) => obj is PropertyLinkModelValue other && Equals(other.Target, Target) && Equals(other.Property, Property);

        public override int GetHashCode() => ((Target?.GetHashCode() ?? 0) * 397) ^ (Property?.GetHashCode() ?? 0);
    }

    public static class ModelValueTypes
    {
        /// <summary>The type of a plain value (int, float, bool, string) or of the datapool item a link names, or null.</summary>
        public static IType ResolveType(this ModelValue value, IProjectContext projectContext)
        {
            if (value is DatapoolLinkModelValueBase link)
            {
                return link.Item.ItemType;
            }

            string name = value is IntModelValue ? "int" : value is FloatModelValue ? "float" : value is BoolModelValue ? "bool" : value is StringModelValue ? "string" : null;
            return name == null ? null : projectContext.TypeManager.FindType(name) ?? new ModelType(name);
        }

        /// <summary>Whether the value links to a widget property or datapool item that is still in the model.</summary>
        public static bool IsAnimationTargetValid(this ModelValue value)
        {
            switch (value)
            {
                case PropertyLinkModelValue link:
                    return link.Target != null && link.Target.IsAlive;
                case DatapoolLinkModelValue link:
                    return link.Item != null && link.Item.IsAlive;
                default:
                    return false;
            }
        }
    }
}
