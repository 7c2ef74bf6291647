/*
 * Cuts a model path down to the script it points into. GetScriptPath accepts a path ending at a
 * script function part, or at a text location directly below one, and returns the prefix up to
 * that part. GetResolvedScriptPath passes that prefix through
 * SearchUtils.ResolveInterfaceProperty. GetScriptParent climbs from the innermost script function
 * to the last user-visible part above it. When no script is found, GetScriptParent and
 * GetScriptPath return ModelPath.Empty.
 */
using System.Linq;
using Jaldanex.Guide.Studio.Model.ModelPath;
using Jaldanex.Guide.Studio.Model.Elements.Script;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal static class ScriptSearchUtils
    {
        public static ModelPath GetScriptParent(ModelPath path)
        {
            var scriptParent = path.OfType<ModelElementPart>().LastOrDefault(p => p.ModelElement is IScriptFunction);
            if (scriptParent == null)
            {
                return ModelPath.Empty;
            }

            var pathToParent = path.GetSubPathTo(scriptParent);
            var scriptParentPart = pathToParent.GetParent().GetUserVisiblePath().LastOrDefault();
            if (scriptParentPart == null)
            {
                return ModelPath.Empty;
            }

            return pathToParent.GetSubPathTo(scriptParentPart);
        }

        public static ModelPath GetScriptPath(ModelPath path)
        {
            var last = path.LastOrDefault();
            // The returned path still ends at the script part, so the text location is dropped.
            if (last is TextLocationPart)
            {
                last = path.GetParent().LastOrDefault();
            }

            var modelPart = last as ModelElementPart;
            if (modelPart == null || !(modelPart.ModelElement is IScriptFunction))
            {
                return ModelPath.Empty;
            }

            return path.GetSubPathTo(last);
        }

        public static ModelPath GetResolvedScriptPath(ModelPath path)
        {
            var scriptPath = GetScriptPath(path);
            return SearchUtils.ResolveInterfaceProperty(scriptPath);
        }
    }
}
