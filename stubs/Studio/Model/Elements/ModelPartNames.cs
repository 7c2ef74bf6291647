// Stand-in for the Studio editor (host program, not in this repository): the name of any model element as
// the Studio shows it: a named element's name, else its type's name.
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
    }
}
