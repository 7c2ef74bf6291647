/*
 * Turns text-location hits inside script functions into results in the Scripts category. Each
 * result is named after the script function, and its icon comes from the part that owns the
 * function.
 */
using System.ComponentModel.Composition;

using Jaldanex.Guide.Studio.Editor.Script;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Represents a ScriptResultFactory.
    /// </summary>
    /// <seealso cref="Jaldanex.Guide.Studio.Search.ViewModels.SearchResultFactoryBase" />
    [Export(typeof(ISearchResultFactory))]
    internal class ScriptResultFactory : SearchResultFactoryBase
    {
        /// <inheritdoc />
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // Both conditions are needed: the hit must be a text location, and a script function
            // must resolve from it, because the other members dereference that function.
            return modelPart is TextLocationPart &&
                   ScriptUtils.GetScriptFunction(modelPart) != null;
        }

        /// <inheritdoc />
        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
        {
            // Every accepted hit goes to the same category, whatever its owner.
            return DefaultSearchCategories.Scripts;
        }

        /// <inheritdoc />
        public override IModelPart GetIconPart(IProjectContext projectContext, IModelPart modelPart)
        {
            IScriptFunction scriptPart = ScriptUtils.GetScriptFunction(modelPart);
            // The icon is drawn from the owning part instead of the function itself.
            return ScriptUtils.GetScriptParent(scriptPart);
        }

        /// <inheritdoc />
        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
        {
            IScriptFunction scriptPart = ScriptUtils.GetScriptFunction(modelPart);
            // The name is the function's element name in this project context.
            return scriptPart.ToElementName(projectContext);
        }
    }
}
