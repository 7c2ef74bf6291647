/*
 * Decides which model parts appear as property search results and describes them. CanHandleResult
 * filters in a fixed order: it rejects parts that lie under a scene configuration, then requires
 * an IWidgetPropertyHandle whose direct parent is an IPropertyContainer, and finally excludes
 * containers that are VTA template instances. Accepted results go to the Properties category and
 * take their element name as the result name.
 */
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Profile;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Handles search results for properties.
    /// </summary>
    [Export(typeof(ISearchResultFactory))]
    internal class PropertiesResultFactory : SearchResultFactoryBase
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            if (HasSceneConfigurationPart(modelPart))
            {
                return false;
            }

            // The type test comes first, so the parent is only examined for property handles; only
            // the immediate Parent counts, not further ancestors.
            var isChildOfPropertyContainer = modelPart is IWidgetPropertyHandle && IsChildOfPropertyContainer(modelPart);
            if (!isChildOfPropertyContainer)
            {
                return false;
            }

            // Prevent global property results from VTAs
            var propertyContainer = GetPropertyContainer(modelPart);
            // The container is non-null here because the parent check above has already passed.
            return !IsVtaTemplateInstance(propertyContainer);
        }

        private bool IsVtaTemplateInstance(IPropertyContainer propertyContainer)
        {
            return propertyContainer is IWidgetTemplateInstance widgetTemplateInstance && 
                widgetTemplateInstance.IsVtaTemplateInstance();
        }

        /// <summary>
        /// Any non-null result from GetNearest counts as being inside a scene configuration, and
        /// such parts never become property results.
        /// </summary>
        private static bool HasSceneConfigurationPart(IModelPart modelPart)
        {
            return modelPart.GetNearest<ISceneConfiguration>() != null;
        }

        private static bool IsChildOfPropertyContainer(IModelPart modelPart)
        {
            return GetPropertyContainer(modelPart) != null;
        }

        private static IPropertyContainer GetPropertyContainer(IModelPart modelPart)
        {
            return modelPart.Parent as IPropertyContainer;
        }

        public override SearchCategory GetResultCategory(IProjectContext projectContext, IModelPart modelPart)
        {
            return DefaultSearchCategories.Properties;
        }

        public override string GetResultName(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.ToElementName(projectContext);
        }
    }
}
