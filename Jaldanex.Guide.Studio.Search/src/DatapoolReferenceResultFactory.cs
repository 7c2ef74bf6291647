/*
 * Turns reference search hits whose referencing side is a datapool item into result rows.
 * CanHandleResult accepts a hit only when that item can be found, and the other members then read
 * from it: its name, a type label built from its target value, and a reference type naming the
 * referenced datapool item if there is one. No virtual references are added, because datapool
 * references already exist in the model.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Script;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.StandardTypes;
using Jaldanex.Guide.Studio.UI.Search;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Represents a DatapoolReferenceResultFactory.
    /// </summary>
    /// <seealso cref="Jaldanex.Guide.Studio.Search.ViewModels.ReferenceSearchResultFactoryBase" />
    [Export(typeof(IReferenceSearchResultFactory))]
    internal class DatapoolReferenceResultFactory : ReferenceSearchResultFactoryBase
    {
        /// <inheritdoc />
        public override IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart)
        {
            // a DpItem is already referenced
            return Enumerable.Empty<IModelPart>();
        }

        /// <inheritdoc />
        public override bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart)
        {
            // The other members dereference the referencing item without null checks, so they rely
            // on this having returned true first.
            return GetReferencingDpItem(modelPart) != null;
        }

        /// <inheritdoc />
        public override string GetReferenceName(IProjectContext projectContext, IModelPart modelPart)
        {
            IDpItem dpItem = GetReferencingDpItem(modelPart);
            return dpItem.Name;
        }

        /// <inheritdoc />
        public override string GetResultType(IProjectContext projectContext, IModelPart modelPart)
        {
            IDpItem dpItem = GetReferencingDpItem(modelPart);
            ModelValue dpItemValue = dpItem.GetTargetValue();
            // An item without a target value has nothing to resolve, so its type column stays
            // empty.
            if (dpItemValue == null)
            {
                return string.Empty;
            }

            // The value's type is resolved in this project's context and then reduced to its
            // datapool base type, whose default name fills the format.
            var type = dpItemValue.ResolveType(projectContext).FindDatapoolBaseType();

            return string.Format(Resources.SearchResult_Datapool_Type, type.DefaultName);
        }

        /// <inheritdoc />
        public override IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingDpItem(modelPart);
        }

        /// <inheritdoc />
        public override string GetReferenceType(IProjectContext projectContext, IModelPart modelPart)
        {
            IDpItem referencedDpItem = GetReferencedDpItem(modelPart);

            // The referenced side need not be a datapool item, and only then does the result get a
            // reference type label.
            if (referencedDpItem != null)
            {
                return string.Format(Resources.SearchResult_Datapool_ReferenceType, referencedDpItem.Name);
            }

            return string.Empty;
        }

        private IDpItem GetReferencingDpItem(IModelPart modelPart)
        {
            // Returns null when the referencing side is not an IDpItem, which is what makes
            // CanHandleResult reject the hit.
            return SearchUtils.GetReferencingPart<IDpItem>(modelPart);
        }

        private IDpItem GetReferencedDpItem(IModelPart modelPart)
        {
            return SearchUtils.GetReferencedPart<IDpItem>(modelPart);
        }
    }
}
