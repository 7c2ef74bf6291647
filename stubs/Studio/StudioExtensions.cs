// Stand-in for the Studio editor (host program, not in this repository): members the Studio's types offer to
// all of its plug-ins' namespaces: a type's default name and a model value's type.
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio
{
    public static class StudioExtensions
    {
        extension(IType type)
        {
            /// <summary>The name a new element of the type gets, and the type's name in menus.</summary>
            public string DefaultName => type.Name;
        }

        public static IType ResolveType(this ModelValue value, IProjectContext projectContext)
        {
            return ModelValueTypes.ResolveType(value, projectContext);
        }
    }
}
