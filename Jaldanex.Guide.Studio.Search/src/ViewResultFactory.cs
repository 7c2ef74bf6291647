/*
 * Turns search hits that are widgets inside a visual view into entries of the Views category and
 * names each entry after its widget. CanHandleResult leaves out template instances for which
 * IsVtaTemplateInstance is true, while every other match is accepted.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// SearchResult factory responsible for handling search results of type views to create the view model to be displayed in the result list.
    /// </summary>
    [Export(typeof(ISearchResultFactory))]
    internal class ViewResultFactory : SearchResultFactoryBase
    {
        /// <inheritdoc cref="ISearchResultFactory"/>
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            var isVisualWidgetInView = SearchUtils.IsWidgetInVisualView(modelPart);
            // Parts that are not an IWidgetTemplateInstance give null here, and the null counts as
            // false, so only matching template instances are excluded.
            var isVtaTemplateInstance = (modelPart as IWidgetTemplateInstance)?.IsVtaTemplateInstance() ?? false;
            return isVisualWidgetInView && !isVtaTemplateInstance;
        }

        /// <inheritdoc cref="ISearchResultFactory"/>
        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
        {
            return DefaultSearchCategories.Views;
        }

        /// <inheritdoc cref="ISearchResultFactory"/>
        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
        {
            // Non-widget parts and widgets with a null name both give an empty string rather than
            // null.
            return (modelPart as IWidget)?.Name ?? string.Empty;
        }
    }
}
