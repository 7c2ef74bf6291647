/*
 * Handles search results that are ReferencePart instances coming from script text. A reference is
 * accepted only when its referencing TextLocationPart has an IScriptFunction as its parent. The
 * text location serves as the referencing part and, through the base class, as the jump target,
 * while the enclosing script function supplies the icon. The reference type text depends on the
 * kind of element that is referenced, and scripts produce no virtual references.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Result factory to handle references in scripts.
    /// </summary>
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class ScriptReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // Scripts contribute no virtual references, so this returns an empty sequence rather
            // than null.
            return Enumerable.Empty<IModelPart>();
        }

        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // The script lookup rejects references whose text location is missing or does not sit
            // directly inside a script function.
            return modelPart is ReferencePart && GetReferencingScript(modelPart) != null;
        }

        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            return modelPart.ToElementName(projectContext);
        }

        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            return Resources.SearchResult_Script_Type;
        }

        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            // GetReferenceJumpTarget is not overridden, so the base class also makes this text
            // location the navigation target.
            return GetReferencingTextLocation(modelPart);
        }

        public override IModelPart GetReferenceIconPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingScript(modelPart);
        }

        /// <summary>
        /// For example, a reference to a datapool item named Speed fills the datapool format with
        /// "Speed". Events also use their Name, properties use their project-dependent element
        /// name, and any other referenced kind yields an empty string.
        /// </summary>
        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            var referencedPart = modelPart.GetReferencedPart<IModelPart>();
            switch (referencedPart)
            {
                case IDpItem dpItem:
                    return string.Format(Resources.SearchResults_Script_ReferenceType_Datapool, dpItem.Name);
                case IEvent @event:
                    return string.Format(Resources.SearchResults_Script_ReferenceType_Event, @event.Name);
                case IWidgetPropertyHandle widgetProperty:
                    return string.Format(Resources.SearchResults_Script_ReferenceType_Property, widgetProperty.ToElementName(projectContext));
                default:
                    return string.Empty;
            }
        }

        private IScriptFunction GetReferencingScript(IModelPart modelPart)
        {
            var textLocationPart = GetReferencingTextLocation(modelPart);
            // The null-conditional gives null when there is no text location, and the as-cast
            // gives null when the parent is not a script function.
            return textLocationPart?.Parent as IScriptFunction;
        }

        private TextLocationPart GetReferencingTextLocation(IModelPart modelPart)
        {
            return modelPart.GetReferencingPart<TextLocationPart>();
        }
    }
}
