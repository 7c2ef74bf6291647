/*
 * Builds search-result previews for widgets whose parent is a view-transition animation,
 * previewing the animation configuration's source rather than the widget. CanHandleResult filters
 * results; CreatePreview walks up to the configuration and branches on the source's kind:
 * templates preview their root, template instances and widgets use the widget path, and templates
 * and instances get a type-prefixed name.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Target.Integration.Rendering;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(ISearchPreviewFactory))]
    internal class VtaPreviewFactory : WidgetPreviewFactoryBase
    {
        [ImportingConstructor]
        public VtaPreviewFactory(IThumbnailCache thumbnailCache, IModelPathController modelPathController) :
            base(thumbnailCache, modelPathController)
        {
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            IWidget widget = modelPart as IWidget;
            // The null-conditional makes a non-widget part or a parentless widget yield false, so
            // CreatePreview's casts on Parent depend on this check having passed.
            return widget?.Parent is IViewTransitionAnimation;
        }

        public override ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart)
        {
            var widget = Precondition.As<IWidget>(modelPart, nameof(modelPart));

            INamedModelElement vtaSource = GetVtaSourceFrom(widget);

            // Templates are checked first because they take their own path, which previews
            // template.Root rather than the template itself.
            if (vtaSource is IWidgetTemplate template)
            {
                return CreateTemplatePreviewViewModel(projectContext, template);
            }

            // Every non-template source goes through this helper, which casts it to IWidget.
            ViewPreviewViewModel previewViewModel = CreateWidgetPreviewViewModel(projectContext, vtaSource);

            if (vtaSource is IWidgetTemplateInstance instance)
            {
                // Instances first get their plain name from the widget path, then a second
                // SetPreview call with the type-prefixed name.
                SetPreviewForTemplateInstance(projectContext, previewViewModel, instance);
            }

            return previewViewModel;
        }

        private ViewPreviewViewModel CreateWidgetPreviewViewModel(IProjectContext projectContext, INamedModelElement source)
        {
            var viewPreviewViewModel = CreatePreviewViewModel(projectContext, source, (IWidget)source);
            SetPreview(projectContext, viewPreviewViewModel, source, source.Name);
            return viewPreviewViewModel;
        }

        private INamedModelElement GetVtaSourceFrom(IWidget animation)
        {
            // Both casts assume the chain widget, animation, configuration; CanHandleResult only
            // verified the first step.
            var vta = (IViewTransitionAnimation)animation.Parent;
            var vtac = (IViewTransitionAnimationConfiguration)vta.Parent;
            INamedModelElement widgetOrTemplate = vtac.ConvertSourceToWidgetOrTemplate().Element;

            return widgetOrTemplate;
        }

        private ISearchPreviewViewModel CreateTemplatePreviewViewModel(IProjectContext projectContext, IWidgetTemplate template)
        {
            IType templateType = template.ResolveType(projectContext);
            string namePrefix = string.Format(Resources.SearchResults_Vta_Template, templateType.DefaultName);
            // The template itself is the named element, while its Root widget is what gets
            // rendered.
            var result = CreatePreviewViewModel(projectContext, template, template.Root);
            SetPreview(result, template, namePrefix);

            return result;
        }

        private void SetPreviewForTemplateInstance(IProjectContext projectContext, ViewPreviewViewModel previewViewModel,
            IWidgetTemplateInstance instance)
        {
            IType templateType = instance.ResolveType(projectContext);
            string namePrefix = string.Format(Resources.SearchResults_Vta_Template, templateType.DefaultName);
            SetPreview(previewViewModel, instance, namePrefix);
        }
    }
}
