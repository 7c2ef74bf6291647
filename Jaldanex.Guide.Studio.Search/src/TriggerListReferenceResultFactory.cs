/*
 * Builds search results for references made from trigger lists. A part is accepted when it is a
 * ReferencePart whose referencing TextLocationPart sits directly under an ITriggerList. That text
 * location becomes the referencing part, the trigger list supplies the icon, and the referenced
 * target decides the reference-type label. Both private helpers use the same TextLocationPart
 * lookup, so acceptance, icon and referencing part agree.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using static Jaldanex.Guide.Studio.UI.Search.Resources;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class TriggerListReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // Both conditions must hold; a missing text location or a parent that is not a trigger
            // list makes the helper return null, and the part is declined.
            return modelPart is ReferencePart && GetReferencingTriggerList(modelPart) != null;
        }

        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // This factory adds no virtual references; it returns an empty sequence rather than
            // null.
            return Enumerable.Empty<IModelPart>();
        }

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.ToElementName(projectContext);
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            return SearchResult_TriggerList_Type;
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingTextLocation(modelPart);
        }

        public override IModelPart GetReferenceIconPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingTriggerList(modelPart);
        }

        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var target = SearchUtils.GetReferencedPart<IModelPart>(modelPart);
            // Cases are tested top to bottom, so a target matching several interfaces gets the
            // first label that fits; any other target, including null, falls to the empty string.
            switch (target)
            {
                case IDpItem datapoolItem:
                    return string.Format(SearchResult_Trigger_ReferenceType_DatapoolItem, datapoolItem.Name);
                case IEvent @event:
                    return string.Format(SearchResult_Trigger_ReferenceType_Event, @event.Name);
                case IWidgetPropertyHandle widgetProperty:
                    return string.Format(SearchResult_Trigger_ReferenceType_Property, widgetProperty.ToElementName(projectContext));
                default:
                    return string.Empty;
            }
        }

        private ITriggerList GetReferencingTriggerList(IModelPart modelPart)
        {
            var textLocation = GetReferencingTextLocation(modelPart);
            // Both the null-conditional and the as cast fall back to null, which CanHandleResult
            // relies on to decline the part.
            return textLocation?.Parent as ITriggerList;
        }

        private TextLocationPart GetReferencingTextLocation(IModelPart modelPart)
        {
            return SearchUtils.GetReferencingPart<TextLocationPart>(modelPart);
        }
    }
}
