using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TargetTypes;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// General utility methods for search view models.
    /// </summary>
    internal static partial class SearchUtils
    {
        public static ReferencePart CreateReferencePart(IModelPart referencingElement, IModelPart referencedElement)
        {
            return new ReferencePart(referencedElement) { Parent = referencingElement };
        }

        public static IModelPart CreateReferencePart(IPropertyContainer propertyContainer, string propertyName,
            IModelPart referencedElement)
        {
            var property = propertyContainer.FindPropertyByName(propertyName);
            return CreateReferencePart((IModelPart)property, referencedElement);
        }

        public static T GetReferencedPart<T>(IModelPart modelPart) where T : class, IModelPart
        {
            return (modelPart as ReferencePart)?.ReferencedPart as T;
        }

        public static T GetReferencingPart<T>(IModelPart modelPart) where T : class, IModelPart
        {
            return modelPart?.Parent as T;
        }

        /// <summary>
        /// Checks whether the given <paramref name="modelPart"/> is part of a widget which is presented in
        /// any visual editor view (2D / 3D) of the GUIDE. It may no be part of it if it is part of a template
        /// or if the widget is a resource widget, action widget or abstract widget.
        /// </summary>
        /// <param name="modelPart">something which is part of a widget</param>
        /// <returns>
        /// True if it is part of a widget which is presented in a visual editor view.
        /// False if no widget can be found or it is not part of a widget usually presented by a visual view. 
        /// </returns>
        public static bool IsWidgetInVisualView(IModelPart modelPart)
        {
            var propertyContainer = modelPart as IPropertyContainer;
            var view = propertyContainer?.GetView();
            if (view == null)
            {
                return false;
            }

            var widget = propertyContainer.GetWidget();
            return widget.IsVisualWidget();
        }

        public static bool IsVisualTemplateOrWidgetInTemplate(IModelPart modelPart)
        {
            return IsTemplateOrWidgetInTemplate(modelPart, t => t.IsVisualWidget());
        }

        public static bool IsNon3DVisualTemplateOrWidgetInTemplate(IModelPart modelPart)
        {
            return IsTemplateOrWidgetInTemplate(modelPart, t => t.IsNon3DVisualWidget());
        }

        private static bool IsTemplateOrWidgetInTemplate(IModelPart modelPart, System.Predicate<IType> predicate)
        {
            var template = GetTemplate(modelPart);
            var templateType = template?.TemplateType as ITemplateType;
            return templateType != null && predicate(templateType.TemplatedType);
        }
    }
}
