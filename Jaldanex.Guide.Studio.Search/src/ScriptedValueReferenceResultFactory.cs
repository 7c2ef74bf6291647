/*
 * Claims reference search results whose enclosing script triggers belong to a scripted value,
 * using the same base as the conditional and list variants, and is exported through MEF as an
 * IReferenceSearchResultFactory.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.ModelPath;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof (IReferenceSearchResultFactory))]
    public class ScriptedValueReferenceResultFactory : AbstractValueReferenceResultFactory
    {
        public override bool CanHandleResult(IProjectContext projectContext, ModelPath modelPath)
        {
            return ReferenceOfScriptedValue(modelPath) != null;
        }

        private IScriptedValue ReferenceOfScriptedValue(ModelPath modelPath)
        {
            var scriptTriggers = SearchUtils.GetReferencingElement<IScriptTriggers>(modelPath);
            // Any other parent gives null, so the factory declines the result.
            return scriptTriggers != null ? scriptTriggers.Parent as IScriptedValue : null;
        }
    }
}
