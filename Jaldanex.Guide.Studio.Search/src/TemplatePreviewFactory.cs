/*
 * Exported through MEF as a preview factory for hits in visual widget templates without 3D
 * content, and for widgets in them. Before the check, a property-handle hit is reduced to its
 * nearest widget, or else to its template. CreatePreview renders from the template root. It marks
 * a property on the template itself or on its parent container, and otherwise marks the nearest
 * model element.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Target.Integration.Rendering;
using Jaldanex.Guide.Studio.UI.Shared;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  /// Factory for creating the preview for search result templates
  /// </summary>
  /// <remarks>
  /// All Templates are not supported and therefore only visual templates without 3d content, and widgets in them, are accepted
  /// </remarks>
  /// <seealso cref="Jaldanex.Guide.Studio.Search.ISearchPreviewFactory" />
  [Export(typeof(ISearchPreviewFactory))]
  internal class TemplatePreviewFactory : WidgetPreviewFactoryBase
  {
    /// <inheritdoc />
    [ImportingConstructor]
    public TemplatePreviewFactory(IThumbnailCache thumbnailCache, IModelPathController modelPathController)
      : base(thumbnailCache, modelPathController)
    {
    }

    /// <summary>
    /// Shortens the model part for property handles from the widget if there is a parent widget, otherwise from the widget template
    /// </summary>
    private IModelPart GetWidgetFromPropertyModelPath(IModelPart modelPart)
    {
      // Parts other than property handles are checked unchanged.
      if (!(modelPart is IWidgetPropertyHandle))
      {
        return modelPart;
      }

      var parentWidget = modelPart.GetNearest<IWidget>();
      if (parentWidget != null)
      {
        return parentWidget;
      }

      // If neither a widget nor a template encloses the handle, the handle itself is returned and
      // checked as it is.
      return modelPart.GetNearest<IWidgetTemplate>() as IModelPart ?? modelPart;
    }

    /// <inheritdoc />
    public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
    {
      modelPart = GetWidgetFromPropertyModelPath(modelPart);
      return SearchUtils.IsNon3DVisualTemplateOrWidgetInTemplate(modelPart);
    }

    /// <inheritdoc />
    public override ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
    {
      // There is no null check here; this relies on CanHandleResult having accepted a part that
      // lies inside a template.
      var widgetTemplate = modelPart.GetNearest<IWidgetTemplate>();
      var preview = CreatePreviewViewModel(projectContext, modelPart, widgetTemplate.Root);
      var elementName = GetElementName(projectContext, modelPart);
      if (modelPart is IWidgetPropertyHandle propertyHandle)
      {
        var elementPart = propertyHandle.Parent;
        // The property belongs directly to the template, so the template serves as the container
        // that is marked.
        if (Equals(elementPart, widgetTemplate))
        {
          SetPreview(projectContext, preview, widgetTemplate, propertyHandle, elementName);
          return preview;
        }

        // The property belongs to a widget or another container inside the template.
        if (elementPart is IPropertyContainer propertyContainer)
        {
          SetPreview(projectContext, preview, propertyContainer, propertyHandle, elementName);
          return preview;
        }
      }

      // This is reached by non-property hits and by handles whose parent is neither the template
      // nor a container. In both cases the nearest model element is marked.
      SetPreview(projectContext, preview, modelPart.GetNearest<IModelElement>(), elementName);
      return preview;
    }
  }
}
