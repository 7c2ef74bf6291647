/*
 * Puts visual templates, and widgets placed inside them, into the Templates search category and
 * names each result after the element's own name. Any part that passes the
 * IsVisualTemplateOrWidgetInTemplate test is accepted, whatever project context is given.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget.Static;
using Jaldanex.Guide.Studio.Model.Elements.Widget.Template;
using Jaldanex.Guide.Studio.Model.TypeSystem;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  ///   The <see cref="ISearchResultFactory"/> which handles the creation of search results for visual
  ///   <see cref="IWidgetTemplate">templates</see>.
  /// </summary>
  [Export( typeof( ISearchResultFactory ) )]
  internal class TemplateResultFactory : SearchResultFactoryBase
  {
    /// <inheritdoc cref="ISearchResultFactory.CanHandleResult"/>
    public override bool CanHandleResult( IProjectContext projectContext, IModelPart modelPart )
    {
      return modelPart.IsVisualTemplateOrWidgetInTemplate();
    }

    /// <inheritdoc cref="ISearchResultFactory.GetResultCategory"/>
    public override SearchCategory GetResultCategory( IProjectContext projectContext, IModelPart modelPart )
    {
      return DefaultSearchCategories.Templates;
    }

    /// <inheritdoc cref="ISearchResultFactory.GetResultName"/>
    public override string GetResultName( IProjectContext projectContext, IModelPart modelPart )
    {
      // Parts that are not named elements, or whose Name is null, get an empty result name instead
      // of null.
      return (modelPart as INamedModelElement)?.Name ?? string.Empty;
    }
  }
}
