/*
 * Exported through MEF as a preview factory for hits on widgets inside a visual view, including
 * hits on widget properties. A property hit is judged by its nearest enclosing widget. The preview
 * is built from the root widget of the nearest property container and then marks either the
 * property or that container.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Target.Integration.Rendering;
using Jaldanex.Guide.Studio.UI.Shared;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  /// Factory for creating the preview for search result view
  /// </summary>
  /// <seealso cref="Jaldanex.Guide.Studio.Search.ISearchPreviewFactory" />
  [Export(typeof(ISearchPreviewFactory))]
  internal class ViewPreviewFactory : WidgetPreviewFactoryBase
  {
    /// <inheritdoc />
    [ImportingConstructor]
    public ViewPreviewFactory(IThumbnailCache thumbnailCache, IModelPathController modelPathController)
      : base(thumbnailCache, modelPathController)
    {
    }

    /// <inheritdoc />
    public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
    {
      if (modelPart is IWidgetPropertyHandle) // handle path to property by retrieving a widget from it and then checks the widget.
      {
        // A property handle with no enclosing widget is rejected rather than checked as it stands.
        var widget = modelPart.GetNearest<IWidget>();
        if (widget == null)
        {
          return false;
        }

        modelPart = widget;
      }

      return SearchUtils.IsWidgetInVisualView(modelPart);
    }

    /// <inheritdoc />
    public override ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
    {
      // Without a property container there is nothing to render, so null is returned and callers
      // must accept that.
      var propertyContainer = modelPart.GetNearest<IPropertyContainer>();
      if (propertyContainer == null)
      {
        return null;
      }

      var preview = CreatePreviewViewModel(
        projectContext,
        modelPart,
        propertyContainer.GetRootWidget());
      var elementName = GetElementName(projectContext, modelPart);
      if (modelPart is IWidgetPropertyHandle propertyHandle)
      {
        SetPreview(projectContext, preview, propertyContainer, propertyHandle, elementName);
        return preview;
      }

      // The cast assumes the container is also a model element. For a non-property hit, the
      // container is marked, not the hit part itself.
      SetPreview(projectContext, preview, (IModelElement)propertyContainer, elementName);
      return preview;
    }
  }
}
