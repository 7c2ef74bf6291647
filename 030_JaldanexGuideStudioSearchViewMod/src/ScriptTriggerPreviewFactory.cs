using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.ModelPath;
using Jaldanex.Guide.Studio.Search.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof (ISearchPreviewFactory))]
    internal class ScriptTriggerPreviewFactory : ISearchPreviewFactory, ISearchFactory
    {
        private readonly System.Lazy<ISearchController> _searchController;

        [ImportingConstructor]
        public ScriptTriggerPreviewFactory(System.Lazy<ISearchController> searchController)
        {
            _searchController = searchController;
        }

        public bool CanHandleResult(IProjectContext projectContext, ModelPath modelPath)
        {
            return modelPath.LastModelElementOfType<IScriptTriggers>() != null;
        }

        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, ModelPath modelPath)
        {
            var firstNonScriptPart = modelPath.OfType<ModelElementPart>().LastOrDefault(p => !IsScriptElement(p));
            var scriptTriggerPath = modelPath.GetSubPathTo(firstNonScriptPart);

            var widgetPropertyPart = modelPath.LastOfType<WidgetPropertyPart>();
            if (widgetPropertyPart != null)
            {
                scriptTriggerPath = modelPath.GetSubPathTo(widgetPropertyPart);
            }

            return _searchController.Value.CreatePreview(projectContext, scriptTriggerPath);
        }

        private bool IsScriptElement(ModelElementPart part)
        {
            var element = part.ModelElement;
            return element is IScriptTriggers ||
                   element is IScriptedValue ||
                   element is IScriptedListValue ||
                   element is IConditionalScript;
        }
    }
}
