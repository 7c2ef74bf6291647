/*
 * Supplies the text and navigation for reference search results that sit inside a script triggers
 * element, and leaves only CanHandleResult to subclasses. The reference name, the referenced
 * target and the referencing path all come from the same model path. The referencing side is the
 * nearest IScriptTriggers found by SearchUtils. The referenced side is a datapool item, an event
 * or the path stored in the last ReferencePart. Navigation goes to the result path itself, and no
 * virtual references are reported.
 */
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.ModelPath;
using Jaldanex.Guide.Studio.Search.ViewModels;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    public abstract class AbstractValueReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        public override string GetReferenceName(IProjectContext projectContext, ModelPath modelPath)
        {
            return ModelPathToStringConverter.ToElementName(modelPath, projectContext);
        }
        
        /// <summary>
        /// The type shown is the default name of the type that the enclosing script triggers
        /// resolve to in the project; without one, the type is an empty string.
        /// </summary>
        public override string GetResultType(IProjectContext projectContext, ModelPath modelPath)
        {
            var scriptTriggers = GetReferencingScriptTriggers(modelPath);
            if (scriptTriggers == null)
            {
                return string.Empty;
            }

            return scriptTriggers.ResolveType(projectContext).DefaultName;
        }
        
        public override IEnumerable<ModelPath> GetVirtualReferences(IProjectContext projectContext, ModelPath modelPath)
        {
            return Enumerable.Empty<ModelPath>();
        }

        /// <summary>
        /// The checks run in a fixed order and the first hit wins: a datapool item, then an event,
        /// then the path held by a trailing ReferencePart; if none applies, the label is empty.
        /// </summary>
        public override string GetReferenceType(IProjectContext projectContext, ModelPath modelPath)
        {
            var dpItem = GetReferencedDatapoolItem(modelPath);
            if (dpItem != null)
            {
                return string.Format(Resources.SearchResult_Trigger_ReferenceType_DatapoolItem, dpItem.Name);
            }

            var evt = GetReferencedEvent(modelPath);
            if (evt != null)
            {
                return string.Format(Resources.SearchResult_Trigger_ReferenceType_Event, evt.Name);
            }

            var referencePath = GetReferencedPath(modelPath);
            if (referencePath != null)
            {
                var propertyPartName = ModelPathToStringConverter.ToElementName(referencePath, projectContext);
                return string.Format(Resources.SearchResult_Trigger_ReferenceType_Property, propertyPartName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Falls back to ModelPath.Empty, not null, when no script triggers element encloses the
        /// path.
        /// </summary>
        public override ModelPath GetReferencingPath(IProjectContext projectContext, ModelPath modelPath)
        {
            var scriptTriggers = SearchUtils.GetReferencingElement<IScriptTriggers>(modelPath);
            if (scriptTriggers != null)
            {
                return ModelPath.FromElement(scriptTriggers);
            }

            return ModelPath.Empty;
        }

        public override ModelPath GetReferenceJumpTarget(IProjectContext projectContext, ModelPath modelPath)
        {
            return modelPath;
        }

        /// <summary>
        /// Only the last part is inspected; an empty path or a last part of another kind yields
        /// null.
        /// </summary>
        private ModelPath GetReferencedPath(ModelPath modelPath)
        {
            var referencePart = modelPath.LastOrDefault() as ReferencePart;
            if (referencePart != null)
            {
                return referencePart.ReferencedPath;
            }

            return null;
        }

        private IDpItem GetReferencedDatapoolItem(ModelPath modelPath)
        {
            return SearchUtils.GetReferencedElement<IDpItem>(modelPath);
        }

        private IEvent GetReferencedEvent(ModelPath modelPath)
        {
            return SearchUtils.GetReferencedElement<IEvent>(modelPath);
        }

        private IScriptTriggers GetReferencingScriptTriggers(ModelPath modelPath)
        {
            return SearchUtils.GetReferencingElement<IScriptTriggers>(modelPath);
        }
    }
}
