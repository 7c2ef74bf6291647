// Stand-in for the Studio editor (host program, not in this repository): the name of any model element as
// the Studio shows it: a named element's name, else its type's name; and the name of any model part.
namespace Jaldanex.Guide.Studio.Model.Elements
{
    public static class ModelPartNames
    {
        public static string ToPartName(this IModelElement element, IProjectContext projectContext)
        {
            if (element is INamespace @namespace)
            {
                return @namespace.ToPartName(projectContext);
            }

            return element is INamedModelElement named && !string.IsNullOrEmpty(named.Name)
                ? named.Name
                : element.ResolveType(projectContext)?.Name ?? string.Empty;
        }

        public static string ToPartName(this Widget.IWidgetPropertyHandle property, IProjectContext projectContext)
        {
            return property.Name;
        }

        /// <summary>The name of any part: an element's part name, a property's name, a script place's script.</summary>
        public static string ToElementName(this IModelPart part, IProjectContext projectContext)
        {
            switch (part)
            {
                case IModelElement element:
                    return element.ToPartName(projectContext);
                case Widget.IWidgetPropertyHandle property:
                    return property.Name;
                case Script.TextLocationPart location:
                    return location.Parent.ToPartName(projectContext);
                default:
                    return part?.ToString() ?? string.Empty;
            }
        }
    }
}
