/*
 * Produces search results for places where a widget template is instantiated. Each reference part
 * links a template instance, on the referencing side, to a template, on the referenced side.
 * CanHandleResult filters which of these references are shown. The other getters then describe the
 * instance by its enclosing root template or root widget, and they depend on that filter having
 * passed because they dereference the instance without null checks. The factory adds no virtual
 * references of its own.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Elements.Widget.Static;
using Jaldanex.Guide.Studio.Model.Elements.Widget.Template;
using Jaldanex.Guide.Studio.Model.StandardTypes;
using Jaldanex.Guide.Studio.Model.TypeSystem;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
  /// <summary>
  ///   The factory for search results for <see cref="IWidgetTemplateInstance">template instances</see>.
  /// </summary>
  [Export( typeof( IReferenceSearchResultFactory ) )]
  internal class TemplateInstancesReferenceSearchResultFactory : ReferenceSearchResultFactoryBase
  {
    /// <summary>
    ///   <see cref="IReferenceSearchResultFactory.GetVirtualReferences"/>
    /// </summary>
    public override IEnumerable<IModelPart> GetVirtualReferences( IProjectContext projectContext, IModelPart modelPart )
    {
      // No category with virtual references...
      return Enumerable.Empty<IModelPart>();
    }
    
    /// <summary>
    ///   <see cref="IReferenceSearchResultFactory.CanHandleResult"/>
    /// </summary>
    public override bool CanHandleResult( IProjectContext projectContext, IModelPart modelPart )
    {
      // Rejects the part early when its referenced side is not a widget template, before the
      // instance is examined.
      var template = GetReferencedTemplate( modelPart );

      if ( template == null )
        return false;

      var widgetTemplateInstance = GetTemplateInstance( modelPart );

      // Accepts the part only when the instance is not a Vta template instance, points at exactly
      // this template and is a visual widget. The static Equals also tolerates a null Template on
      // the instance.
      return widgetTemplateInstance != null &&
             !widgetTemplateInstance.IsVtaTemplateInstance() &&
             Equals( widgetTemplateInstance.Template, template ) &&
             widgetTemplateInstance.IsVisualWidget();
    }

    /// <summary>
    ///   Implementation of <see cref="ISearchResultFactory.GetResultName"/>.
    /// </summary>
    public override string GetReferenceName( IProjectContext projectContext, IModelPart modelPart )
    {
      var instance = GetTemplateInstance( modelPart );

      //reference within a template
      var rootTemplate = instance.GetRootTemplate();
      // An instance nested in a template reports that template's name; otherwise it reports the
      // name of its root widget, or an empty string when there is none.
      if ( rootTemplate != null )
        return rootTemplate.Name;
      
      // else reference within a screen
      var widget = instance.GetRootWidget();

      return widget == null ? string.Empty : widget.Name;
    }

    /// <see cref="ISearchResultFactory.GetResultType"/>
    public override string GetResultType( IProjectContext projectContext, IModelPart modelPart )
    {
      var instance = GetTemplateInstance( modelPart );
      var rootWidget = instance.GetRootWidget();

      // The type column always describes the root widget's type, even when the instance sits
      // inside a template, because GetRootWidget is used here and GetRootTemplate is not.
      return rootWidget == null ? string.Empty : rootWidget.WidgetType.DefaultName;
    }

    /// <see cref="IReferenceSearchResultFactory.GetReferencingPart"/>
    public override IModelPart GetReferencingPart( IProjectContext projectContext, IModelPart modelPart )
    {
      return GetTemplateInstance( modelPart );
    }
    
    /// <summary>
    ///   Implementation of <see cref="ISearchResultFactory.GetReferenceType"/>.
    /// </summary>
    public override string GetReferenceType( IProjectContext projectContext, IModelPart modelPart )
    {
      var instance = GetTemplateInstance( modelPart );
      var referencedTemplate = GetReferencedTemplate( modelPart );

      // The format receives the instance name first and the template name second; for example,
      // Button1 and MyButton.
      return string.Format( Resources.SearchResults_Template_ReferenceType_IsInstanceOf, instance.Name, referencedTemplate.Name );
    }

    /// <summary>
    ///   Implementation of <see cref="IReferenceSearchResultFactory.GetReferenceIconPart"/>.
    /// </summary>
    public override IModelPart GetReferenceIconPart( IProjectContext projectContext, IModelPart modelPart )
    {
      var instance = GetTemplateInstance( modelPart );
      var rootWidget = instance.GetRootWidget();
      var rootTemplate = rootWidget.GetRootTemplate();

      // The icon comes from the template enclosing the root widget when there is one, and
      // otherwise from the root widget itself. The cast lets ?? combine the two different types.
      return (IModelPart)rootTemplate ?? rootWidget;
    }

    private static IWidgetTemplateInstance GetTemplateInstance( IModelPart modelPart )
    {
      // The instance is the referencing end of the reference part.
      return SearchUtils.GetReferencingPart<IWidgetTemplateInstance>( modelPart );
    }
    
    private static IWidgetTemplate GetReferencedTemplate( IModelPart modelPart )
    {
      return SearchUtils.GetReferencedPart<IWidgetTemplate>( modelPart );
    }
  }
}
