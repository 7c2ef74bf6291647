/*
 * Shared base for search preview factories that show a widget preview with a breadcrumb path and a
 * header line. Subclasses implement CanHandleResult and CreatePreview. CreatePreviewViewModel
 * builds the preview from the injected thumbnail cache and model path controller. The SetPreview
 * overloads differ only in how they find the type name; all of them end in one private method that
 * sets the previewed element and the header.
 */
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Target.Integration.Rendering;
using Jaldanex.Guide.Studio.Workbench.Controller;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal abstract class WidgetPreviewFactoryBase : ISearchPreviewFactory
    {
        /// <summary>
        /// Both are injected once by the constructor and shared by every preview this factory
        /// builds.
        /// </summary>
        private readonly IThumbnailCache _thumbnailCache;
        private readonly IModelPathController _modelPathController;

        protected WidgetPreviewFactoryBase(IThumbnailCache thumbnailCache, IModelPathController modelPathController)
        {
            _thumbnailCache = thumbnailCache;
            _modelPathController = modelPathController;
        }

        public abstract bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);

        public abstract ISearchPreviewViewModel CreatePreview(IProjectContext projectContext, IModelPart modelPart);

        protected ViewPreviewViewModel CreatePreviewViewModel(IProjectContext projectContext,
            IModelPart breadcrumb, IWidget previewWidget)
        {
            var modelPathViewModel = new ModelPathViewModel();
            // The path view model is initialised for the breadcrumb before it is handed to the
            // preview, so the preview receives a path already set up for that part.
            _modelPathController.Init(modelPathViewModel, projectContext, breadcrumb);
            var previewViewModel = new ViewPreviewViewModel(projectContext, _thumbnailCache, previewWidget, modelPathViewModel);
            return previewViewModel;
        }

        protected string GetElementName(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.ToElementName(projectContext);
        }

        protected void SetPreview(IProjectContext projectContext, ViewPreviewViewModel previewViewModel,
            IModelElement modelElement, string name)
        {
            // The header shows the name of the resolved base type, not the element's own type.
            var type = modelElement.ResolveType(projectContext).FindResolvedBaseType().DefaultName;
            SetPreview(previewViewModel, modelElement, name, type);
        }

        protected void SetPreview(IProjectContext projectContext, ViewPreviewViewModel previewViewModel,
            IPropertyContainer propertyContainer, IWidgetPropertyHandle property, string name)
        {
            // The type comes from the value the container holds for the property, narrowed by
            // FindWidgetPropertyBaseType.
            var type = propertyContainer.GetPropertyValue(property).ResolveType(projectContext).FindWidgetPropertyBaseType().DefaultName;
            SetPreview(previewViewModel, property, name, type);
        }

        protected void SetPreview(IProjectContext projectContext, ViewPreviewViewModel previewViewModel,
            IWidgetTemplate template, IWidgetPropertyHandle property, string name)
        {
            // This works like the container overload, but the value is read from the template's
            // interface.
            var type = template.GetInterfaceValue(property).ResolveType(projectContext).FindWidgetPropertyBaseType().DefaultName;
            SetPreview(previewViewModel, property, name, type);
        }

        protected void SetPreview(ViewPreviewViewModel previewViewModel,
            INamedModelElement element, string typeName)
        {
            SetPreview(previewViewModel, element, element.Name, typeName);
        }

        private void SetPreview(ViewPreviewViewModel previewViewModel, object element, string name, string typeName)
        {
            previewViewModel.Element = element;
            // The header is name, colon, type: name Button1 with type Button gives "Button1 :
            // Button".
            previewViewModel.HeaderText = name + " : " + typeName;
        }
    }
}
