/*
 * Abstract base for reference result factories. Subclasses supply the referencing part, the names
 * and the type texts. By default both the jump target and the icon part fall back to
 * GetReferencingPart, so a subclass that overrides only that method gets the same part for
 * navigation and for the icon.
 */
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    /// <summary>
    /// Base class for all search result factories that handle references.
    /// </summary>
    public abstract class ReferenceSearchResultFactoryBase : IReferenceSearchResultFactory
    {
        public abstract IEnumerable<IModelPart> GetVirtualReferences(IProjectContext projectContext, IModelPart modelPart);

        public abstract bool CanHandleResult(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetReferenceName(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetResultType(IProjectContext projectContext, IModelPart modelPart);

        public abstract IModelPart GetReferencingPart(IProjectContext projectContext, IModelPart modelPart);

        public abstract string GetReferenceType(IProjectContext projectContext, IModelPart modelPart);

        /// <summary>
        /// Virtual; override it when navigation should land somewhere other than the referencing
        /// part.
        /// </summary>
        public virtual IModelPart GetReferenceJumpTarget(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingPart(projectContext, modelPart);
        }

        /// <summary>
        /// ScriptReferenceResultFactory overrides this to show the script function's icon instead
        /// of the text location's.
        /// </summary>
        public virtual IModelPart GetReferenceIconPart(IProjectContext projectContext, IModelPart modelPart)
        {
            return GetReferencingPart(projectContext, modelPart);
        }
    }
}
