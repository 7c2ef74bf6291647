/*
 * Formats search results for references whose referencing part is a widget property linking to
 * another widget property or to a datapool item. CanHandleResult accepts a reference only when
 * both the referenced part and the referencing property handle are found; the other members assume
 * that property exists. The result type comes from the property's value type. That value is read
 * from the template interface when the property belongs to a widget template, and from the
 * property container otherwise.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.TypeSystem;
using static Jaldanex.Guide.Studio.UI.Search.Resources;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class WidgetPropertyReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            return Enumerable.Empty<IModelPart>();
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedObject = GetReferencedPart(modelPart);
            if (referencedObject == null)
                return false;

            // Later members dereference this property without checks, so they are meant only for
            // parts this method has accepted.
            return GetProperty(modelPart) != null;
        }

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            var widgetProperty = GetProperty(modelPart);
            return widgetProperty.ToElementName(projectContext);
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var widgetProperty = GetProperty(modelPart);
            // The property's Parent is its owner; it decides both where the value is read and
            // which format string labels the result.
            var propertyOwner = widgetProperty.Parent;
            var propertyValue = GetPropertyValue(propertyOwner, widgetProperty);
            // Every step is null-conditional. An owner that is neither a template nor a container,
            // or a type without a widget property base type, therefore gives an empty result type.
            var propertyType = propertyValue?.ResolveType(projectContext)?.FindWidgetPropertyBaseType();
            if (propertyType == null)
            {
                return string.Empty;
            }

            var typeName = propertyType.DefaultName;
            // For a template owner whose value resolves to base type T, the label is
            // SearchResults_Interface_Property_Type formatted with T; other owners use
            // SearchResults_Property_Type.
            var resultType = propertyOwner is IWidgetTemplate ? SearchResults_Interface_Property_Type : SearchResults_Property_Type;
            var fullName = string.Format(resultType, typeName);
            return fullName;
        }

        private ModelValue GetPropertyValue(IModelPart propertyOwner, IWidgetPropertyHandle widgetProperty)
        {
            // The template check comes first, so an owner that is both a template and a property
            // container is read through its interface value.
            if (propertyOwner is IWidgetTemplate widgetTemplate)
                return widgetTemplate.GetInterfaceValue(widgetProperty);

            if (propertyOwner is IPropertyContainer propertyContainer)
                return propertyContainer.GetPropertyValue(widgetProperty);

            return null;
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetProperty(modelPart);
        }

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedObject = GetReferencedPart(modelPart);
            // A property-to-property link names the target property and a datapool link names the
            // item; any other referenced object, including null, yields an empty string.
            switch (referencedObject)
            {
                case IWidgetPropertyHandle widgetProperty:
                    return GetPropertyReferenceType(widgetProperty, projectContext);
                case IDpItem datapoolItem:
                    return GetDatapoolReferenceType(datapoolItem);
                default:
                    return string.Empty;
            }

        }

        private string GetPropertyReferenceType(IWidgetPropertyHandle widgetProperty, IProjectContext projectContext)
        {
            var name = widgetProperty.ToElementName(projectContext);
            return string.Format(SearchResults_Property_Links_To_OtherProperty, name);
        }

        private string GetDatapoolReferenceType(IDpItem datapoolItem)
        {
            return string.Format(SearchResults_Property_Link, datapoolItem.Name);
        }

        private IWidgetPropertyHandle GetProperty(IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<IWidgetPropertyHandle>(modelPart);
        }

        private IModelPart GetReferencedPart(IModelPart modelPart)
        {
            return SearchUtils.GetReferencedPart<IModelPart>(modelPart);
        }
    }
}
