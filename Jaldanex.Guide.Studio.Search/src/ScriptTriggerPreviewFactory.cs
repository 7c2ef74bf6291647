/*
 * Builds previews for search hits that are text locations inside a trigger list by handing another
 * part of the model to the search controller. The part chosen is the nearest enclosing widget
 * property handle if one exists. Otherwise it is the last element of the location's parent
 * hierarchy that is not one of the script wrapper kinds. The controller is held lazily, and its
 * value is first fetched when a preview is created.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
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

        public bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            return (modelPart as TextLocationPart)?.Parent.GetNearest<ITriggerList>() != null;
        }

        public ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            // The cast assumes CanHandleResult accepted this part; any other part throws
            // InvalidCastException.
            var firstNonScriptPart = ((TextLocationPart)modelPart).Parent.ToHierarchy().LastOrDefault(p => !IsScriptElement(p));
            IModelPart scriptTriggerPath = firstNonScriptPart;

            var widgetPropertyPart = ((TextLocationPart)modelPart).Parent.GetNearest<IWidgetPropertyHandle>();
            if (widgetPropertyPart != null)
            {
                scriptTriggerPath = widgetPropertyPart;
            }

            return _searchController.Value.CreatePreview(projectContext, scriptTriggerPath);
        }

        private bool IsScriptElement(IModelElement element)
        {
            return element is ITriggerList ||
                   element is IScriptedValue ||
                   element is IScriptedListValue ||
                   element is IConditionalScript;
        }
    }
}
