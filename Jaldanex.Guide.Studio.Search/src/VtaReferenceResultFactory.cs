/*
 * Links widgets inside view transition animations back to the element whose animation
 * configuration holds them, and formats those links as search results. GetVirtualReferences
 * creates one reference from the configuration's source element to the widget. CanHandleResult
 * accepts references whose referenced widget sits directly under an IViewTransitionAnimation.
 * Name, result type and referencing part all come from the referencing INamedModelElement.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.TypeSystem;
using static Jaldanex.Guide.Studio.UI.Search.Resources;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class VtaReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // Non-widgets, and widgets not directly under an animation, yield an empty sequence;
            // as an iterator, none of this runs until the result is enumerated.
            if (!(modelPart is IWidget widget))
                yield break;

            if (!(widget.Parent is IViewTransitionAnimation vta))
                yield break;

            // The explicit cast requires the animation's parent to be an
            // IViewTransitionAnimationConfiguration; any other parent throws InvalidCastException
            // during enumeration.
            var source = (IViewTransitionAnimationConfiguration)vta.Parent;
            var element = source.ConvertSourceToWidgetOrTemplate().Element;
            yield return SearchUtils.CreateReferencePart(element, widget);
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencingWidget = SearchUtils.GetReferencedPart<IWidget>(modelPart);
            // A null referenced widget short-circuits to false through the null-conditional.
            return referencingWidget?.Parent is IViewTransitionAnimation;
        }

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencingElement = SearchUtils.GetReferencingPart<INamedModelElement>(modelPart);
            return referencingElement.ToElementName(projectContext);
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencingElement = SearchUtils.GetReferencingPart<INamedModelElement>(modelPart);
            IType elementType = referencingElement.ResolveType(projectContext);
            return GetResultType(referencingElement, elementType.DefaultName);
        }

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedWidget = SearchUtils.GetReferencedPart<IWidget>(modelPart);
            var referenceType = string.Format(SearchResults_Vta_ReferenceType, referencedWidget.Name);

            return referenceType;
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<INamedModelElement>(modelPart);
        }

        private string GetResultType(INamedModelElement source, string typeName)
        {
            // A template or template instance whose type name is T shows as
            // SearchResults_Vta_Template formatted with T; any other element shows T unchanged.
            if (source is IWidgetTemplate || source is IWidgetTemplateInstance)
            {
                return string.Format(SearchResults_Vta_Template, typeName);
            }
            return typeName;
        }
    }
}
