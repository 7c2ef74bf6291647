// Stand-in for the Studio editor (host program, not in this repository): what the target's types
// say about a model type.
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.TargetTypes
{
    public static class TypeExtensions
    {
        public const string VIEW = "view";

        public static bool IsView(this IType type)
        {
            return type != null && type.Name == VIEW;
        }
    }
}
